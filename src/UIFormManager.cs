using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens, finds and closes the forms. A form is made once from its prefab (Prefab/ and its name)
/// under its anchor or the named parent, and kept until it is destroyed. A full-screen form hides
/// the forms beneath it (shown before it under the same parent) while it shows.
/// </summary>
public class UIFormManager : Singleton<UIFormManager>
{
	private Dictionary<string, UIForm> forms = new Dictionary<string, UIForm>();

	public static T OpenForm<T>(UILayerType layer = UILayerType.LATER_UP,
		UIForm.ShowHideDirection showDirection = UIForm.ShowHideDirection.none,
		UIForm.ShowHideDirection hideDirection = UIForm.ShowHideDirection.none,
		UIAnchorType anchor = UIAnchorType.CENTER, bool bShow = true, string strPrefabName = null,
		bool bFullScreen = false, string strParentName = null) where T : UIForm
	{
		string name = strPrefabName ?? typeof(T).Name;
		T form = GetForm<T>();
		if (form == null)
		{
			GameObject parent = strParentName != null ? GameObject.Find(strParentName) : null;
			if (parent == null)
				parent = GameObject.Find(anchor == UIAnchorType.CENTER_UP ? "Anchor_Center_Up" : "Anchor_Center");
			GameObject prefab = Resources.Load("Prefab/" + name) as GameObject;
			if (prefab == null || parent == null)
			{
				Debug.LogError("no form " + name);
				return null;
			}
			GameObject go = UnityEngine.Object.Instantiate(prefab);
			go.name = name;
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			form = go.GetComponent<T>();
			Instance.forms[typeof(T).Name] = form;
		}
		form.mLayer = layer;
		form.mAnchor = anchor;
		form.mShowDirection = showDirection;
		form.mDirection = hideDirection;
		if (layer == UILayerType.LATER_UP)
			form.transform.SetAsLastSibling();
		else
			form.transform.SetAsFirstSibling();
		if (bShow)
			form.Show();
		if (bShow && bFullScreen)
			Instance.CoverBeneath(form);
		return form;
	}

	private void CoverBeneath(UIForm top)
	{
		foreach (UIForm form in forms.Values)
		{
			if (form != null && form != top && form.IsShowed() && !form.m_bCovered && form.transform.parent == top.transform.parent
				&& form.transform.GetSiblingIndex() < top.transform.GetSiblingIndex())
			{
				form.gameObject.SetActive(false);
				form.m_bCovered = true;
				top.m_coveredForms.Add(form);
			}
		}
	}

	public static T GetForm<T>() where T : UIForm
	{
		UIForm form;
		if (Instance.forms.TryGetValue(typeof(T).Name, out form) && form != null)
			return form as T;
		return null;
	}

	public static bool IsActive<T>() where T : UIForm
	{
		T form = GetForm<T>();
		return form != null && form.IsShowed();
	}

	public static void CloseForm<T>() where T : UIForm
	{
		T form = GetForm<T>();
		if (form != null && form.IsShowed())
			form.OnClose();
	}

	internal static void Forget(UIForm form)
	{
		UIForm known;
		string key = form.GetType().Name;
		if (Instance.forms.TryGetValue(key, out known) && known == form)
			Instance.forms.Remove(key);
	}

	/// <summary>
	/// Shows a form made elsewhere (from UIFormRes) and keeps it with the others.
	/// </summary>
	public void ShowUIFormModal(UIForm form, UIForm.ShowHideDirection showDirection = UIForm.ShowHideDirection.none)
	{
		forms[form.GetType().Name] = form;
		form.mShowDirection = showDirection;
		form.transform.SetAsLastSibling();
		form.Show();
	}

	public void HideAllForms()
	{
		foreach (UIForm form in new List<UIForm>(forms.Values))
		{
			if (form != null)
				form.Hide();	// 被全屏界面藏起的也关掉
		}
	}
}
