using UnityEngine;

public static class UIFormRes
{
	/// <summary>
	/// The object of that name under the anchor, made from the prefab at path when there is none.
	/// </summary>
	public static GameObject GetUIForm(string strName, string strPath, string strAnchor)
	{
		GameObject anchor = GameObject.Find(strAnchor);
		if (anchor == null)
			return null;
		Transform t = anchor.transform.Find(strName);
		if (t != null)
			return t.gameObject;
		GameObject prefab = Resources.Load(strPath) as GameObject;
		if (prefab == null)
			return null;
		GameObject go = Object.Instantiate(prefab);
		go.name = strName;
		go.transform.parent = anchor.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
