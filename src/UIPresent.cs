/*
 * A window for giving gold to another player. OpenPresentWnd opens it for one recipient and stores
 * the role id, club id and the player's own gold. OnClickOK checks the typed amount against that
 * gold and sends a Present_Req. The static OnPresentRes closes the window once the server answers,
 * and OnPresentNotice only informs the receiving player.
 */
using UnityEngine;

/// <summary>
/// Give gold to another player: the amount typed is checked against the gold the player owns and
/// sent as Present_Req; Present_Res closes the window, Present_Notice tells the receiver.
/// </summary>
public class UIPresent : UIForm
{
	public UILabel lbName;
	public UILabel lbID;
	public UILabel lbMoney;		// 自己的金币
	public UIInput inNum;		// 赠送数量
	public GameObject btnOK;
	public GameObject btnCancel;

	private int m_iRoleID;
	private int m_iClubID;
	private int m_iOwnMoney;

	public static void OpenPresentWnd(string strName, int iRoleID, int iIconID, string strRemark, int iOwnMoney, int iClubID, string strParentName)
	{
		UIPresent form = UIFormManager.OpenForm<UIPresent>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none,
			UIAnchorType.CENTER, true, null, false, strParentName);
		if (form == null)
		{
			return;
		}
		form.m_iRoleID = iRoleID;
		form.m_iClubID = iClubID;
		// m_iOwnMoney is the amount passed in at open time. The gold check uses it and does not
		// read the player's current balance.
		form.m_iOwnMoney = iOwnMoney;
		// 有备注显示备注
		form.lbName.text = string.IsNullOrEmpty(strRemark) ? strName : strRemark;
		form.lbID.text = "ID:" + iRoleID;
		form.lbMoney.text = StringUtility.ToCurrency(iOwnMoney);
		// The amount box always starts empty.
		form.inNum.value = string.Empty;
	}

	public static void OnPresentRes(GameProtocol.Present_Res res)
	{
		HUDInfo.ShowErrorMsg(StringUtility.Localize(20000269, "赠送成功"));
		UIFormManager.CloseForm<UIPresent>();
	}

	public static void OnPresentNotice(GameProtocol.Present_Notice notice)
	{
		HUDInfo.ShowErrorMsg(StringUtility.Localize(20000270, "你收到了一份赠送"));
	}

	void Awake()
	{
		UIEventListener.Get(btnOK).onClick = OnClickOK;
		UIEventListener.Get(btnCancel).onClick = OnClickCancel;
	}

	public void OnClickOK(GameObject go)
	{
		int iNum;
		// Text that is not an integer, and zero or negative amounts, are all rejected with the
		// same prompt.
		if (!int.TryParse(inNum.value, out iNum) || iNum <= 0)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000271, "请输入赠送数量"));
			return;
		}
		// For example, with 500 owned, typing 600 is refused, and typing 200 sends a request with
		// num 200.
		if (iNum > m_iOwnMoney)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(50090012, "金币不足"));
			return;
		}
		GameProtocol.Present_Req req = new GameProtocol.Present_Req();
		req.role_id = m_iRoleID;
		req.club_id = m_iClubID;
		req.num = iNum;
		// The blocking wait is shown before sending. The window stays open until OnPresentRes
		// closes it.
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."));
		NetUtility.Send(req, -1, 2, string.Empty);
	}

	public void OnClickCancel(GameObject go)
	{
		OnClose();
	}
}
