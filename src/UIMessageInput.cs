using UnityEngine;
using CfgDef;

/// <summary>
/// 修改备注: the remark text and its tag. OK closes it and sends the caller's method a
/// GameProtocol.Remarks with the text and the tag id; cancel just closes it.
/// </summary>
public class UIMessageInput : UIForm
{
	public UIInput inRemark;	// 备注名
	public UISprite spTag;		// 标签颜色
	public GameObject btnOK;
	public GameObject btnCancel;

	private GameObject m_goTarget;
	private string m_strMethod;
	private int m_iTag;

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
	}

	// 标签改了：显示新标签的颜色
	public void UpdateObj(int iTagId)
	{
		m_iTag = iTagId;
		if (spTag == null)
		{
			return;
		}
		CFG_RemarkTag cfg = Singleton<ConfTagColor>.Instance.GetRemarkTag((RemarkTagType)iTagId);
		spTag.gameObject.SetActive(cfg != null);
		if (cfg != null)
		{
			spTag.color = new Color(cfg.m_R / 255f, cfg.m_G / 255f, cfg.m_B / 255f);
		}
	}

	public void OnClickOK(GameObject go)
	{
		GameProtocol.Remarks remark = new GameProtocol.Remarks();
		remark.remarks = inRemark != null ? inRemark.value.Trim() : string.Empty;
		remark.tag_id = m_iTag;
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
