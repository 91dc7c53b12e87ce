/*
 * Singleton class holding nothing but an empty public constructor.
 */
using UnityEngine;

//===============================================================================
public class ServerTimerConf : Singleton<ServerTimerConf>
{
	public ServerTimerConf()
	{
      
	}
}
