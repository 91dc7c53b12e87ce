/*
 * Runs the verification step before dissolving a club: the user requests an SMS code through ZSDK,
 * types it in and submits it. The SDK reply reaches ExitClubVaildNumCall, which sends the exit
 * request to the server. The resend cooldown deadline lives in LoginMgr.fDismissClubVailNumGetTime
 * on the realtimeSinceStartup clock, so it survives closing and reopening the form. A per-second
 * InvokeRepeating of ChangeDis counts down and re-enables the request button at zero.
 */
using UnityEngine;
using System.Text;
using GameProtocol;

/// <summary>
/// 解散俱乐部
/// </summary>
public class UIDismissClub : UIForm 
{
	public UILabel					ul_Verification;				// 用于显示验证码的Lable
	public UILabel					ul_GetVerification;				// 获取验证码按键上的字
	public UIInput					in_VerificationCode;			// 用于输入验证码的输入框
	public UIButton					ub_GetVerification;				// 获取验证码Button
	public UIButton					ub_Dismiss;						// 解散审核Button
	public UISprite					us_Dismiss;						// 解散审核Button 背景图
	
	private Color					cClick = new Color (1, 1, 1);									// 按钮可点击颜色
	private Color					cNotClick = new Color (0.45490196f, 0.45490196f, 0.45490196f);	// 按钮不可点击颜色
	
	private int						ClubID;															// 俱乐部ID
	
	private int						iEndTime;														// 倒计时结束的时间
	private int						iCurChooseCountry;												// 区号
	private string					iUserName;														// 玩家的名称
	
	public void Init(int club_id)
	{
		in_VerificationCode.enabled = false;							// 验证码输入框不可输入
		ub_Dismiss.enabled = false;										// 审核按键不可点
		us_Dismiss.color = cNotClick;									// 审核按钮背景颜色

		ClubID = club_id;												// 赋值
		// Seconds left on the shared cooldown, rounded; for example, a deadline of 100.4 at time
		// 70 gives 30, while a past deadline gives zero or less.
		iEndTime = Mathf.RoundToInt(LoginMgr.fDismissClubVailNumGetTime - Time.realtimeSinceStartup);
		if (iEndTime > 0)												// 如果还在获取验证码 CD倒计时 那就不执行 发送协议了
		{
			ub_GetVerification.isEnabled = false;
			ul_GetVerification.text = string.Format(StringUtility.Localize(20000166,"{0}秒后重新获取"), iEndTime);			// 显示倒计时
			in_VerificationCode.enabled = true;							// 验证码可输入
			ub_Dismiss.enabled = true;									// 按钮可点击
			us_Dismiss.color = cClick;									// 审核按钮背景颜色
			
			ul_Verification.text = string.Format(StringUtility.Localize(30030165, "已向创始人{0}的注册手机发送了验证码"), ClubUtility.GetClubFounderName());
			InvokeRepeating("ChangeDis", 1, 1);							// 刷新显示时间 一秒一刷新
		}
		else
		{
			// No cooldown is running, so the input and dismiss button stay disabled until RushBtn
			// unlocks them.
			ub_GetVerification.isEnabled = true;
			ul_GetVerification.text = StringUtility.Localize(20000167,"获取验证码");
		}
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}
		
		UISystem uiSystem = MonoBehaviour.FindObjectOfType<UISystem>();
		if (uiSystem != null && uiSystem.isGesture)
		{
			uiSystem.isGesture = false;
			OnClose();
		}
	}
	#region UI_CALL

	/// <summary>
	/// 获取验证码
	/// </summary>
	public void BtnGetVerificationCode()
	{
		// The country index defaults to 1 when none is stored; if no country config matches, no
		// code is requested.
		iCurChooseCountry = PlayerPrefs.GetInt("SY_LastChooseCCode", 1);
		iUserName = PlayerPrefs.GetString("SYUserID", string.Empty);
		
		CfgDef.CFG_Countrycode code = Singleton<ConfCountrycode>.Instance.GetCfgItemByIDX(iCurChooseCountry);
		if (code != null)
		{
			// 呼叫获取验证码
			ZSDK.Instance.ZSDKGetExitClubVaildNum(code.m_strCode, iUserName, ClubID);
		}
	}

	/// <summary>
	/// 验证码倒计时改变
	/// </summary>
	public void ChangeDis()
	{
		// Called once a second. At zero, every pending Invoke on this component is cancelled and
		// the request button becomes usable again.
		-- iEndTime;
		if (iEndTime <= 0)
		{
			this.CancelInvoke();
			ub_GetVerification.isEnabled = true;
			ul_GetVerification.text = StringUtility.Localize(20000167, "获取验证码");
		}
		else
		{
			ul_GetVerification.text = string.Format(StringUtility.Localize(20000166, "{0}秒后重新获取"), iEndTime);
		}
	}

	/// <summary>
	/// 刷新！
	/// </summary>
	public void RushBtn()
	{
		// 在这里刷新 验证码倒计时
		LoginMgr.fDismissClubVailNumGetTime = Time.realtimeSinceStartup + TagDef.fRegisterWaitTime;
		// The deadline is restarted at now plus TagDef.fRegisterWaitTime. The repeat is cancelled
		// before restarting so that two countdowns never run at once.
		iEndTime = Mathf.RoundToInt(LoginMgr.fDismissClubVailNumGetTime - Time.realtimeSinceStartup);
		if (iEndTime > 0)															// 如果还在获取验证码 CD倒计时 那就不执行 发送协议了
		{
			ub_GetVerification.isEnabled = false;
			this.CancelInvoke("ChangeDis");
			this.InvokeRepeating("ChangeDis", 1, 1);
			
			ul_GetVerification.text = string.Format(StringUtility.Localize(20000166, "{0}秒后重新获取"), iEndTime);
		}
		else
		{
			ub_GetVerification.isEnabled = true;
			this.CancelInvoke("ChangeDis");
			ul_GetVerification.text = StringUtility.Localize(20000167, "获取验证码");
		}
	
		// Unlocked in both branches, together with the sent-code message.
		in_VerificationCode.enabled = true;							// 验证码可输入
		ub_Dismiss.enabled = true;									// 按钮可点击
		us_Dismiss.color = cClick;									// 审核按钮背景颜色
		
		ul_Verification.text = string.Format(StringUtility.Localize(30030165,"已向创始人{0}的注册手机发送了验证码"), ClubUtility.GetClubFounderName());
	}

	/// <summary>
	/// 审核解散按钮
	/// </summary>
	public void BtnDismiss()
	{
		// An empty field is refused locally; otherwise the code is submitted using the same
		// country and user lookup as the request.
		if (string.IsNullOrEmpty(in_VerificationCode.value))
		{
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020,"提示"), StringUtility.Localize(30030169, "请输入验证码"));
			return ;
		}

		iCurChooseCountry = PlayerPrefs.GetInt("SY_LastChooseCCode", 1);
		iUserName = PlayerPrefs.GetString("SYUserID", string.Empty);
		
		CfgDef.CFG_Countrycode code = Singleton<ConfCountrycode>.Instance.GetCfgItemByIDX(iCurChooseCountry);
		if (code != null)
		{
			// 提交验证码
			ZSDK.Instance.ZSDKExitClubVaildNums(code.m_strCode, iUserName, in_VerificationCode.value, ClubID);
		}
	}

	/// <summary>
	/// 验证返回
	/// </summary>
	public void ExitClubVaildNumCall(int Code)
	{
		// Forwards the SDK's result code to the server together with the club id stored in Init.
		ClubProtocol.SendExitClub(ClubID, Code);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	public override void OnClose()
	{
		this.mDirection = UIForm.ShowHideDirection.right_out;
		this.isDestroy = true;
		
		base.OnClose();
	}
	#endregion
}
