/*
 * Logs to the Unity console, prefixed by the filter as a bracketed number.
 */
using UnityEngine;

public static class LogMgr
{
	public static void Log(LogFilterType filter, string msg)
	{
		Log((uint)filter, msg);
	}

	public static void Log(uint filter, string msg)
	{
		Debug.Log("[" + filter + "] " + msg);
	}
}
