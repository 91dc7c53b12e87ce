using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The login state: static for what outlives a login (language, login type, pending invitation,
/// relogin), per client for the account being logged in.
/// </summary>
public class LoginMgr
{
	// 1 中文，2 English
	public static int LanguageID = 1;
	public static int iLoginType = LoginType.LOGIN_ITNERNAL;
	// -1 表示没有待进入的邀请码
	public static int iTempInvitationCode = -1;
	public static bool isReLogin = false;
	public static bool bAutoLogin = false;
	public static bool isChangeLangua = false;
	public static float fDismissClubVailNumGetTime = 0f;

	public string strAreaCode = string.Empty;
	public string uid = string.Empty;
	public string stoken = string.Empty;
	// 重连时先用旧token，服务器回401005再向SDK要新的
	public bool isUseOldToken = false;

	/// <summary>
	/// Sends the login request of the account the platform answered for.
	/// </summary>
	public void SendLogin()
	{
		NetUtility.Send(new Login_Req { uid = uid, token = stoken });
	}

	/// <summary>
	/// The server accepted the login: the account and login type are kept for the next start,
	/// and the lobby opens; the room of a pending invitation is entered over it.
	/// </summary>
	public void OnLoginOK()
	{
		isReLogin = false;
		isUseOldToken = false;
		bAutoLogin = false;
		PlayerPrefs.SetInt("SYisAduoLogin", iLoginType);
		if (iLoginType == LoginType.LOGIN_ZSDK)
		{
			PlayerPrefs.SetString("SYUserID", UILogin.UserID ?? string.Empty);
			PlayerPrefs.SetString("SYUserPassword", UILogin.UserPassWord ?? string.Empty);
		}
		else if (iLoginType == LoginType.LOGIN_ZSDK_VISTER)
		{
			PlayerPrefs.SetString("SYGAMEUserID", uid);
		}
		UIFormManager.CloseForm<UILogin>();
		if (iTempInvitationCode != -1)
		{
			// 邀请码进入房间，EnterRoom_Res 之后在大厅上打开牌桌；进不去则留在大厅
			Singleton<RoomMgr>.Instance.SendEnterRoom(iTempInvitationCode);
		}
		ClubManager.Instance.curLobbyClubType = ClubManager.Instance.GetClubList().Count == 0 ? ClubManager.Lobby_ClubType.Club_None : ClubManager.Lobby_ClubType.Club_Have;
		if (!UIFormManager.IsActive<UIGame>())
			UIFormManager.OpenForm<UILobby>(UILayerType.LATER_DOWN, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.right_out, UIAnchorType.CENTER, true, null, true);
	}

	// 排队登录
	public int iQueueAhead = 0;

	public void OnOnLoginQueueRes(int limit_a, int limit_b, int scan_cd, int curr_set)
	{
		iQueueAhead = curr_set;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器...") + " " + curr_set, scan_cd, false, false, true);
	}

	public void OnLoginQueueChange(int move_set)
	{
		iQueueAhead -= move_set;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器...") + " " + iQueueAhead, 60f, false, false, true);
	}

	public void OnCancelQueue()
	{
		iQueueAhead = 0;
	}
}
