/*
 * An edit dialog for a remark text and a coloured tag. Awake builds one toggle per tag id: tag0
 * always, then ids 1, 2 and so on for as long as ConfTagColor has a config. A toggle's list index
 * therefore equals its tag id. ShowInput stores the callback target, fills the text and selects
 * the given tag through UpdateObj. Toggle changes and UpdateObj both go through ShowTag, which
 * remembers the tag id that OK later sends back.
 */
using System.Collections.Generic;
using UnityEngine;
using CfgDef;

/// <summary>
/// 修改备注: the remark text and its tag. OK closes it and sends the caller's method a
/// GameProtocol.Remarks with the text and the tag id; cancel just closes it. The tags are a row of
/// toggles under grTags, "tag0" (no tag) and one for each colour of ConfTagColor.
/// </summary>
public class UIMessageInput : UIForm
{
	public UIInput inRemark;	// 备注名
	public UISprite spTag;		// 标签颜色
	public GameObject btnOK;
	public GameObject btnCancel;
	public UIGrid grTags;		// 标签开关

	private GameObject m_goTarget;
	private string m_strMethod;
	private int m_iTag;
	private List<UIToggle> m_lstTag = new List<UIToggle>();

	const int TAG_GROUP = 9301;	// 标签开关互斥

	public static void ShowInput(GameObject goTarget, string strMethod, RemarkTagType tag, string strRemark)
	{
		UIMessageInput form = UIFormManager.OpenForm<UIMessageInput>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none,
			UIAnchorType.CENTER_UP, false);
		if (form == null)
		{
			return;
		}
		form.m_goTarget = goTarget;
		form.m_strMethod = strMethod;
		if (form.inRemark != null)
		{
			form.inRemark.value = strRemark ?? string.Empty;
		}
		form.UpdateObj((int)tag);
		form.Show();
	}

	void Awake()
	{
		if (btnOK != null)
		{
			UIEventListener.Get(btnOK).onClick = OnClickOK;
		}
		if (btnCancel != null)
		{
			UIEventListener.Get(btnCancel).onClick = OnClickCancel;
		}
		if (grTags != null)
		{
			AddTag(0);
			// The loop stops at the first id with no config. With configs for 1, 2 and 3, it makes
			// tag0 to tag3 and stops at 4.
			for (int id = 1; Singleton<ConfTagColor>.Instance.GetRemarkTag((RemarkTagType)id) != null; id++)
			{
				AddTag(id);
			}
			grTags.Reposition();
		}
	}

	private void AddTag(int id)
	{
		GameObject go = NGUITools.AddChild(grTags.gameObject);
		go.name = "tag" + id;
		UISprite sp = go.AddComponent<UISprite>();
		CFG_RemarkTag cfg = Singleton<ConfTagColor>.Instance.GetRemarkTag((RemarkTagType)id);
		if (cfg != null)
		{
			// Config colour channels are 0 to 255 and are scaled to Unity's 0 to 1 range.
			sp.color = new Color(cfg.m_R / 255f, cfg.m_G / 255f, cfg.m_B / 255f);
		}
		UIToggle toggle = go.AddComponent<UIToggle>();
		toggle.group = TAG_GROUP;
		// The lambda captures this toggle's id. It acts only when the toggle turns on, because the
		// group also fires onChange for the toggle being turned off.
		EventDelegate.Add(toggle.onChange, () =>
		{
			if (UIToggle.current.value)
			{
				ShowTag(id);
			}
		});
		m_lstTag.Add(toggle);
	}

	// 标签改了：选中它，显示它的颜色
	public void UpdateObj(int iTagId)
	{
		for (int i = 0; i < m_lstTag.Count; i++)
		{
			m_lstTag[i].value = false;
		}
		// An id outside the toggle list leaves every toggle off, but ShowTag still records that id
		// as the value to send.
		if (iTagId >= 0 && iTagId < m_lstTag.Count)
		{
			m_lstTag[iTagId].value = true;
		}
		ShowTag(iTagId);
	}

	private void ShowTag(int iTagId)
	{
		m_iTag = iTagId;
		if (spTag == null)
		{
			return;
		}
		CFG_RemarkTag cfg = Singleton<ConfTagColor>.Instance.GetRemarkTag((RemarkTagType)iTagId);
		// Tags with no config, such as 0 when it has none, hide the colour sprite.
		spTag.gameObject.SetActive(cfg != null);
		if (cfg != null)
		{
			spTag.color = new Color(cfg.m_R / 255f, cfg.m_G / 255f, cfg.m_B / 255f);
		}
	}

	public void OnClickOK(GameObject go)
	{
		GameProtocol.Remarks remark = new GameProtocol.Remarks();
		// The text is trimmed, so a remark of only spaces is sent as empty.
		remark.remarks = inRemark != null ? inRemark.value.Trim() : string.Empty;
		remark.tag_id = m_iTag;
		// The form closes before the callback, so the receiver may reopen this dialog.
		OnClose();
		if (m_goTarget != null && !string.IsNullOrEmpty(m_strMethod))
		{
			m_goTarget.SendMessage(m_strMethod, remark);
		}
	}

	public void OnClickCancel(GameObject go)
	{
		OnClose();
	}
}
