/*
 * A phone form that serves three flows: registering, resetting a forgotten password, and binding a
 * guest account. InitUi picks the flow, sets the title and clears the inputs. "Get code" calls the
 * SDK and is then locked until OnGetVailCode's countdown runs out. OK validates the inputs and
 * asks the SDK to check the code. The SDK's callbacks OnCheckVailOk and OnChangePassOK carry on
 * from there. The static phone number and code carry the typed values into SDK calls that don't
 * take them as arguments.
 */
using UnityEngine;

/// <summary>
/// 注册 / 忘记密码 / 绑定手机: phone number, SMS code and password. "Get code" asks the SDK for a
/// code (then waits TagDef.fRegisterWaitTime before the next); OK checks the code with the SDK
/// and, once it is right (OnCheckVailOk), registers, changes the password or binds the guest
/// account with the password typed.
/// </summary>
public class UIRegister : UIForm
{
	// SDK 请求里用到的手机号和验证码
	public static string strPhoneNum = string.Empty;
	public static string strVailNum = string.Empty;

	public UILabel lbTitle;
	public UIInput inPhoneNum;		// 手机号
	public UIInput inVailNum;		// 验证码
	public UIInput inPassword;		// 密码
	public GameObject btnGetVail;	// 获取验证码
	public UILabel lbGetVail;		// 获取验证码按钮上的文字 / 倒计时
	public GameObject btnOK;
	public GameObject btnClose;

	/// <summary>
	/// The current flow. It decides the SDK request type and which call OnCheckVailOk makes.
	/// </summary>
	private VailNumType m_Type = VailNumType.REGISTER;
	// 可以再次获取验证码的时间
	private float m_fNextGetTime = 0f;
	/// <summary>
	/// The whole-second countdown last written to the label. It starts at -1, so the first refresh
	/// always writes.
	/// </summary>
	private int m_iShownWait = -1;

	void Awake()
	{
		if (btnGetVail != null)
		{
			UIEventListener.Get(btnGetVail).onClick = OnClickGetVail;
		}
		if (btnOK != null)
		{
			UIEventListener.Get(btnOK).onClick = OnClickOK;
		}
		if (btnClose != null)
		{
			UIEventListener.Get(btnClose).onClick = OnClickClose;
		}
	}

	/// <summary>
	/// isForget: change a forgotten password; otherwise register, or bind the phone when a guest
	/// is logged in.
	/// </summary>
	public void InitUi(bool isForget)
	{
		// Forget mode always wins. Binding also needs a guest login with a main role, and every
		// other case registers.
		if (isForget)
		{
			m_Type = VailNumType.CHANGEPASS;
		}
		else if (LoginMgr.iLoginType == LoginType.LOGIN_ZSDK_VISTER && Singleton<PlayerMain>.Instance.MainRole != null)
		{
			m_Type = VailNumType.ACCOUNTBINDING;
		}
		else
		{
			m_Type = VailNumType.REGISTER;
		}
		if (lbTitle != null)
		{
			switch (m_Type)
			{
				case VailNumType.CHANGEPASS:
					lbTitle.text = StringUtility.Localize(10000090, "忘记密码");
					break;
				case VailNumType.ACCOUNTBINDING:
					lbTitle.text = StringUtility.Localize(10000093, "绑定手机");
					break;
				default:
					lbTitle.text = StringUtility.Localize(10000091, "注册");
					break;
			}
		}
		// The statics are shared across instances and are reset so values from an earlier flow are
		// not resent.
		strPhoneNum = string.Empty;
		strVailNum = string.Empty;
		if (inPhoneNum != null)
		{
			inPhoneNum.value = string.Empty;
		}
		if (inVailNum != null)
		{
			inVailNum.value = string.Empty;
		}
		if (inPassword != null)
		{
			inPassword.value = string.Empty;
		}
		ShowGetVailWait();
	}

	private string AreaCode
	{
		get
		{
			Client client = Singleton<GameSystem>.Instance.mClient;
			// Without a client the area code is empty, and CheckPhone then refuses every request.
			return client != null ? client.mLoginMgr.strAreaCode : string.Empty;
		}
	}

	private static string Value(UIInput input)
	{
		return input != null ? input.value.Trim() : string.Empty;
	}

	private static void Tips(string strMsg)
	{
		UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strMsg);
	}

	// 区号和手机号都有才能发请求
	private bool CheckPhone()
	{
		if (string.IsNullOrEmpty(AreaCode))
		{
			Tips(StringUtility.Localize(20000292, "请选择地区"));
			return false;
		}
		if (Value(inPhoneNum).Length == 0)
		{
			Tips(StringUtility.Localize(20000165, "请输入手机号"));
			return false;
		}
		return true;
	}

	public void OnClickGetVail(GameObject go)
	{
		// Clicks are ignored while the countdown runs or when the phone check fails.
		if (Time.time < m_fNextGetTime || !CheckPhone())
		{
			return;
		}
		strPhoneNum = Value(inPhoneNum);
		UIWaitBlock.ShowUI(StringUtility.Localize(20000167, "获取验证码") + "...", 8f, true, false, true);
		ZSDK.Instance.ZSDKGetVailNum(m_Type, AreaCode, strPhoneNum);
	}

	// 验证码已发出
	public void OnGetVailCode()
	{
		// The lock starts only when the SDK confirms the code was sent, not at the click, so a
		// failed request can be retried at once.
		m_fNextGetTime = Time.time + TagDef.fRegisterWaitTime;
		ShowGetVailWait();
		HUDInfo.ShowErrorMsg(StringUtility.Localize(20000168, "验证码已发送"));
	}

	public void OnClickOK(GameObject go)
	{
		if (!CheckPhone())
		{
			return;
		}
		if (Value(inVailNum).Length == 0)
		{
			Tips(StringUtility.Localize(30030169, "请输入验证码"));
			return;
		}
		if (Value(inPassword).Length == 0)
		{
			Tips(StringUtility.Localize(20000164, "请输入密码！"));
			return;
		}
		strPhoneNum = Value(inPhoneNum);
		// ZSDKCheckVailNum gets only the type and area code, so the phone number and code go
		// through these statics.
		strVailNum = Value(inVailNum);
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
		ZSDK.Instance.ZSDKCheckVailNum(m_Type, AreaCode);
	}

	// 验证码正确：注册 / 改密码 / 绑定
	public void OnCheckVailOk()
	{
		// The password is read from the input now, when the check succeeds, so an edit made while
		// waiting is the one used.
		string strPassword = Value(inPassword);
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false, true);
		switch (m_Type)
		{
			case VailNumType.CHANGEPASS:
				ZSDK.Instance.ZSDKStartChangePassWord(strPassword, AreaCode);
				break;
			case VailNumType.ACCOUNTBINDING:
				ZSDK.Instance.ZSDKStartAccountbinding(strPassword, AreaCode);
				break;
			default:
				// Registration passes an empty string as its second argument.
				ZSDK.Instance.ZSDKStartRegister(strPassword, string.Empty, AreaCode);
				break;
		}
	}

	// 密码已修改
	public void OnChangePassOK()
	{
		OnClose();
		// The tip is shown after closing, so it appears as its own message box after this form is
		// gone.
		Tips(StringUtility.Localize(20000183, "密码修改成功，请用新密码登录"));
	}

	public void OnClickClose(GameObject go)
	{
		OnClose();
	}

	// 获取验证码按钮：倒计时中显示剩余秒数
	private void ShowGetVailWait()
	{
		// The wait is rounded up and clamped at 0. For example, 14.7 seconds left shows as 15, and
		// once the time has passed the label reads "get code" again.
		int iWait = Mathf.CeilToInt(m_fNextGetTime - Time.time);
		if (iWait < 0)
		{
			iWait = 0;
		}
		// The label is rewritten only when the whole-second value changes, even though Update
		// calls this every frame.
		if (iWait == m_iShownWait)
		{
			return;
		}
		m_iShownWait = iWait;
		if (lbGetVail != null)
		{
			lbGetVail.text = iWait > 0 ? string.Format(StringUtility.Localize(20000166, "{0}秒后重新获取"), iWait) : StringUtility.Localize(20000167, "获取验证码");
		}
	}

	void Update()
	{
		ShowGetVailWait();
	}
}
