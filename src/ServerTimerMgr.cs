/*
 * Singleton class with only an empty public constructor and no state.
 */
using UnityEngine;
using System.Security.Cryptography;

public class ServerTimerMgr : Singleton<ServerTimerMgr>
{
	public ServerTimerMgr()
	{
		
	}
}
