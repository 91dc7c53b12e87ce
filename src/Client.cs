using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's session with the game server: the platform login turned into a server login,
/// relogin after a lost connection, and the way back to the login screen.
/// </summary>
public class Client
{
	public LoginMgr mLoginMgr = new LoginMgr();
	public object curGameMode = null;
	private bool m_bBeTick = false;
	private ClientMsgHandler mMsgHandler;

	public Client()
	{
		Singleton<NetworkManager>.Instance.OnConnectionLost = OnConnectionLost;
		ClubManager.CreateClubManager();
		mMsgHandler = new ClientMsgHandler(this);
	}

	private bool Connect()
	{
		Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.none;
		return Singleton<NetworkManager>.Instance.Connect(TagDef.ServerHost, TagDef.ServerPort);
	}

	/// <summary>
	/// The platform answered with the account: connect and log in with its uid and token.
	/// iType: 1 phone, 2 guest, 3 Facebook.
	/// </summary>
	public void OnPlatformLogin(string uid, Dictionary<string, object> data, int iType)
	{
		m_bBeTick = false;
		mLoginMgr.uid = uid;
		mLoginMgr.stoken = data.ContainsKey("token") ? data["token"].ToString() : string.Empty;
		LoginMgr.iLoginType = iType == 2 ? LoginType.LOGIN_ZSDK_VISTER : iType == 3 ? LoginType.LOGIN_ZSDK_FACEBOOK : LoginType.LOGIN_ZSDK;
		if (!Connect())
		{
			UIWaitBlock.HideUI();
			ShowDisconnectConfirm();
			return;
		}
		mLoginMgr.SendLogin();
	}

	/// <summary>
	/// Logs in again with the token given, on a new connection.
	/// </summary>
	public void ReLogin(string token)
	{
		mLoginMgr.stoken = token;
		if (!Connect())
		{
			UIWaitBlock.HideUI();
			ShowDisconnectConfirm();
			return;
		}
		mLoginMgr.SendLogin();
	}

	private void OnConnectionLost()
	{
		if (m_bBeTick || Singleton<NetworkManager>.Instance.CurrentAction == NetworkAction.loginout)
			return;
		ShowDisconnectConfirm();
	}

	public void ShowDisconnectConfirm()
	{
		UIWaitBlock.HideUI();
		UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000009, "与服务器的连接已断开，请重新连接。"),
			Singleton<GameSystem>.Instance.mEngineFramework.gameObject, "OnDisconnectConfirm");
	}

	/// <summary>
	/// The player confirmed the lost connection: the login is made again with the old token;
	/// without a connection the login screen opens and logs in by itself.
	/// </summary>
	public void OnDisconnectConfirm()
	{
		LoginMgr.isReLogin = true;
		mLoginMgr.isUseOldToken = true;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);
		if (Connect())
		{
			mLoginMgr.SendLogin();
			return;
		}
		UIWaitBlock.HideUI();
		LoginMgr.isReLogin = false;
		ReturnToLogin();
		Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.relogin;
	}

	/// <summary>
	/// Logged out by another login of the account: the connection closes for good.
	/// </summary>
	public void HasBeTick()
	{
		m_bBeTick = true;
		Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.loginout;
		Singleton<NetworkManager>.Instance.Disconnect(false);
		ReturnToLogin();
	}

	public void ReturnToLogin()
	{
		Singleton<NetworkManager>.Instance.Disconnect(false);
		Singleton<UIFormManager>.Instance.HideAllForms();
		ClearCurrentRoleData();
		UIFormManager.OpenForm<UILogin>(UILayerType.LATER_UP);
	}

	public void ClearCurrentRoleData()
	{
		Singleton<PlayerMain>.Instance.ClearData();
	}
}
