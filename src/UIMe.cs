/*
 * Shows the player's inbox as a list of text rows and offers phone binding to guest accounts. On
 * show, UpdateNews destroys the previous rows and builds one label per message from MeManager,
 * with each line's text made by NoticeText. ReSetSystemUI shows or hides the bind button from the
 * current login type. Tapping the bind button opens UIRegister in its non-forget mode.
 */
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The player's own pages. The news page lists the inbox (MeManager): club notices and rewards,
/// newest first. A guest account is offered to bind a phone number (UIRegister).
/// </summary>
public class UIMe : UIForm
{
	public UIGrid NewsGrid;
	public GameObject NewsItem;		// 消息行模板
	public GameObject NoneInfo;		// 暂无消息
	public GameObject btnBindPhone;	// 绑定手机（游客）
	public GameObject btnBack;

	private List<GameObject> m_lstNews = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(btnBindPhone).onClick = OnClickBindPhone;
		UIEventListener.Get(btnBack).onClick = go => OnClose();
	}

	protected override void _OnShow()
	{
		UpdateNews();
		ReSetSystemUI();
	}

	public void UpdateNews()
	{
		// The template stays hidden, and old rows are deactivated before Destroy so they vanish in
		// this frame and not at its end.
		NewsItem.SetActive(false);
		foreach (GameObject go in m_lstNews)
		{
			go.SetActive(false);
			Destroy(go);
		}
		m_lstNews.Clear();
		foreach (ClubNoticeMsg msg in MeManager.Instance.GetMineMsgs())
		{
			GameObject go = NGUITools.AddChild(NewsGrid.gameObject, NewsItem);
			// Names are zero-padded counters such as 0000 and 0001, so a grid that sorts by name
			// keeps the order of GetMineMsgs.
			go.name = string.Format("{0:D4}", m_lstNews.Count);
			go.SetActive(true);
			go.GetComponent<UILabel>().text = NoticeText(msg);
			m_lstNews.Add(go);
		}
		// The placeholder shows only when there are no messages.
		NoneInfo.SetActive(m_lstNews.Count == 0);
		NewsGrid.Reposition();
	}

	// 账号变了（游客绑定了手机）：刷新设置部分
	public void ReSetSystemUI()
	{
		btnBindPhone.SetActive(LoginMgr.iLoginType == LoginType.LOGIN_ZSDK_VISTER);
	}

	private void OnClickBindPhone(GameObject go)
	{
		UIRegister ui = UIFormManager.OpenForm<UIRegister>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
		if (ui)
		{
			// Passing false means UIRegister chooses between binding and registering. For a guest
			// who has a main role, it binds.
			ui.InitUi(false);
		}
	}

	private static string NoticeText(ClubNoticeMsg msg)
	{
		string text;
		// Known club notice types get localized text built from club_name and result. Any other
		// type shows the server's notification text as it is.
		switch (msg.type)
		{
			case ClubNoticeType.ntc_type_join_club:
				// ClubManager.OnApplyClub：0 已是成员（301004），1 已加入；服务器的拒绝为其他值
				text = msg.result == 1 ? string.Format(StringUtility.Localize(30030112, "你已加入俱乐部{0}"), msg.club_name)
					: msg.result == 0 ? string.Format(StringUtility.Localize(30030113, "你已经是俱乐部{0}的成员"), msg.club_name) : string.Format(StringUtility.Localize(30030114, "加入俱乐部{0}的申请被拒绝"), msg.club_name);
				// extinfo, when present, is added after a localized separator.
				if (!string.IsNullOrEmpty(msg.extinfo))
				{
					text += StringUtility.Localize(30030115, "：") + msg.extinfo;
				}
				break;
			case ClubNoticeType.ntc_type_member_upgrade:
				// For this type a result of 0 means the player was promoted, and any other value
				// means the role was removed.
				text = msg.result == 0 ? string.Format(StringUtility.Localize(30030116, "你成为了俱乐部{0}的管理员"), msg.club_name) : string.Format(StringUtility.Localize(30030117, "你不再是俱乐部{0}的管理员"), msg.club_name);
				break;
			case ClubNoticeType.ntc_type_be_removed:
				text = string.Format(StringUtility.Localize(30030118, "你被移出了俱乐部{0}"), msg.club_name);
				break;
			case ClubNoticeType.ntc_type_founder_dismiss:
				text = string.Format(StringUtility.Localize(30030119, "俱乐部{0}已被创始人解散"), msg.club_name);
				break;
			default:
				text = msg.notification;
				break;
		}
		// Each line starts with the message time as month/day hour:minute, then two spaces, then
		// the text.
		System.DateTime time = Singleton<ServerTime>.Instance.GetDateTimeByTime32(msg.time);
		return time.ToString("MM/dd HH:mm") + "  " + text;
	}
}
