/*
 * Gives Unity's persistent data folder as a path ending in a slash.
 */
using UnityEngine;

public static class UnityPlatformUtils
{
	// 可写目录，以 / 结尾
	public static string GetPersistPath()
	{
		return Application.persistentDataPath + "/";
	}
}
