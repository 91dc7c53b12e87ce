/*
 * Caches effect prefabs by path, loading each from Resources the first time it is asked for.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads effect prefabs (Resources/Effect/...) once and keeps them.
/// </summary>
public class EffectResourceMgr
{
	private Dictionary<string, GameObject> m_dicPrefab = new Dictionary<string, GameObject>();

	public static EffectResourceMgr Instance()
	{
		return Singleton<EffectResourceMgr>.Instance;
	}

	public GameObject GetEffectPrefab(string strPath, EPreloadType type)
	{
		if (string.IsNullOrEmpty(strPath))
		{
			return null;
		}
		GameObject prefab;
		// A missing or null entry triggers a load, so a path that failed to load is tried again on
		// every later call instead of being cached as empty.
		if (!m_dicPrefab.TryGetValue(strPath, out prefab) || prefab == null)
		{
			prefab = Resources.Load("Effect/" + strPath) as GameObject;
			m_dicPrefab[strPath] = prefab;
		}
		return prefab;
	}
}
