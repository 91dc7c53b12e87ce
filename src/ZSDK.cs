/*
 * Bridges the game to a native Android platform layer for login, registration, SMS codes, club
 * dissolution, payment and sharing. Each outgoing call fills a parameter dictionary, tags it with
 * a "uri" action name and the isLimit flag, serializes it to JSON and passes it to a Java method
 * on the current activity. Results arrive later as JSON through ZSDKPlatformCallBack. That method
 * uses the "uri" field to pick a handler from the table built in Awake. The handlers read the
 * result code under SDKConstValue.z_rs and then update UI forms, PlayerPrefs and LoginMgr flags.
 * Only ZSDKBindUserAttrs reads the native return value synchronously.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;


public class ZSDK : MonoBehaviour
{
    /// <summary>
    /// Global access point, assigned in Awake; if several ZSDK components wake, the last one to run
    /// Awake is the one kept here.
    /// </summary>
    public static ZSDK Instance;

    /// <summary>
    /// Signature shared by every result handler: each receives the whole decoded callback
    /// dictionary, including its "uri" key.
    /// </summary>
    private delegate void Handle(Dictionary<string, object> Data);

    /// <summary>
    /// Maps the "uri" value of an incoming callback to the method that handles it. It is filled
    /// once in Awake, so a callback sent before Awake runs finds no entry and is ignored.
    /// </summary>
    private Dictionary<string, ZSDK.Handle> CallbackSet = new Dictionary<string, ZSDK.Handle>();

    /// <summary>
    /// Becomes true only when the native side reports back through sInitCall; it is never reset to
    /// false here.
    /// </summary>
    public bool bInited { get; private set; }

    /// <summary>
    /// Cached handle to the Unity player Java class, created lazily on the first request and reused
    /// afterwards.
    /// </summary>
    private AndroidJavaClass jc;

    /// <summary>
    /// Synchronously calls the Java method ZSDKPlatformRequest on the current activity with the
    /// JSON string and returns the string that method gives back.
    /// </summary>
    private string ZSDKPlatformRequest(string strJson)
    {
        // The class handle is cached, but the activity object is fetched again on every call, so
        // the request always goes to whichever activity is current.
        if (jc == null) jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The using block disposes the activity wrapper after the call; the string result is
        // already a managed copy by then.
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            return jo.Call<string>("ZSDKPlatformRequest", strJson);
    }

    /// <summary>
    /// Returns the JSON text for a non-empty dictionary. It returns an empty string for null, for
    /// an empty dictionary, or when serialization throws; the exception is logged, not rethrown.
    /// </summary>
    string GetJsonString(Dictionary<string, object> param)
    {
        try
        {
            // json encode
            if (param != null && param.Count > 0)
                return Json.Serialize(param);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        return string.Empty;
    }

    /// <summary>
    /// Decodes callback or return JSON into a dictionary. It returns null for null or
    /// whitespace-only input, for JSON whose top level is not an object (the as-cast fails), or
    /// when decoding throws.
    /// </summary>
    Dictionary<string, object> GetJsonObject(string jsonStr)
    {
        try
        {
            // json decode
            if (jsonStr != null && jsonStr.Trim().Length > 0)
                return Json.Deserialize(jsonStr) as Dictionary<string, object>;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        return null;
    }

    //获取加入通用字段
    string GetBaseParamString(string uri, Dictionary<string, object> param)
    {
        // Mutates the caller's dictionary: any existing "uri" or "isLimit" entry is overwritten.
        // Because "uri" is always added, the dictionary is never empty, so GetJsonString only
        // returns an empty string if serialization fails.
        param["uri"] = uri;
        param["isLimit"] = TagDef.isLimit;
        return GetJsonString(param);
    }

    //获取请求返回值
    Dictionary<string, object> Request(string param, bool needResult = false)
    {
        // Always calls the native side. When needResult is false the returned string is dropped
        // and null comes back, so the real outcome of those calls only arrives through
        // ZSDKPlatformCallBack.
        string strResutl = ZSDKPlatformRequest(param);
        if (needResult)
            return GetJsonObject(strResutl);
        else return null;
    }

    /// <summary>
    /// Must run before any native callback is delivered, because ZSDKPlatformCallBack only
    /// dispatches to keys present in CallbackSet.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // Each key must equal the "uri" the native side puts in its callback JSON. Dictionary.Add
        // throws on a repeated key, so every name appears once.
        CallbackSet.Add("sInitCall", new ZSDK.Handle(this.sInitCall));
        CallbackSet.Add("sLoginCall", new ZSDK.Handle(this.sLoginCall));
        CallbackSet.Add("sPayCall", new ZSDK.Handle(this.sPayCall));
        CallbackSet.Add("sGetVaildNumCall", new ZSDK.Handle(this.sGetVaildNumCall));
        CallbackSet.Add("sRregisterByMobileNumsCall", new ZSDK.Handle(this.sRregisterByMobileNumsCall));
        CallbackSet.Add("sUpdateMimaCall", new ZSDK.Handle(this.sUpdateMimaCall));
        CallbackSet.Add("sLogoutCall", new ZSDK.Handle(this.sLogoutCall));
        CallbackSet.Add("sVaildNumCall", new ZSDK.Handle(this.sVaildNumCall));
        CallbackSet.Add("sVisAccountCall", new ZSDK.Handle(this.sVisAccountCall));
        CallbackSet.Add("sShowNotMessage", new ZSDK.Handle(this.sShowNotMessage));
        CallbackSet.Add("sGetNewTokenCall", new ZSDK.Handle(this.sGetNewTokenCall));
        CallbackSet.Add("sNonetwork", new ZSDK.Handle(this.sNonetwork));
        CallbackSet.Add("sGetExitClubVaildNumCall", new ZSDK.Handle(this.sGetExitClubVaildNumCall));
        CallbackSet.Add("sExitClubVaildNumsCall", new ZSDK.Handle(this.sExitClubVaildNumsCall));
        CallbackSet.Add("sGetExitClubVaildNumByOtherCall", new ZSDK.Handle(this.sGetExitClubVaildNumByOtherCall));
    }

    /// <summary>
    /// Returns null without calling native code when attrs is null. Otherwise it returns the z_rs
    /// value of the synchronous reply, or null when the reply is missing, undecodable or lacks
    /// z_rs.
    /// </summary>
    public string ZSDKBindUserAttrs(string[] attrs)
    {
        if (attrs == null)
        {
            return null;
        }

        var param = new Dictionary<string, object>();
        // The attributes travel as one comma-joined string, so {"a","b"} is sent as "a,b"; an
        // empty array sends an empty string.
        param["attrs"] = string.Join(",", attrs);
        var ret = Request(GetBaseParamString("sBindUserAttrs", param), true);
        if (ret == null || !ret.ContainsKey(SDKConstValue.z_rs))
            return null;
        return ret[SDKConstValue.z_rs].ToString();
    }

    /// <summary>
    /// Fire-and-forget; completion is signalled later by sInitCall, which sets bInited.
    /// </summary>
    public void ZSDKInitialize()
    {
        var param = new Dictionary<string, object>();
        Request(GetBaseParamString("sInit", param));
    }

    /// <summary>
    /// The refreshed token comes back through sGetNewTokenCall, which triggers the relogin.
    /// </summary>
    public void GetNewToken(string oldToken)
    {
        var param = new Dictionary<string, object>();
        param["oldtoken"] = oldToken;
        Request(GetBaseParamString("getNewToken", param));
    }

    //登录操作
    public void ZSDKStartLogin(string code)
    {
        // Credentials come from the static UILogin fields rather than parameters, so they must be
        // set before this call.
        var param = new Dictionary<string, object>();
        param["mobileNum"] = UILogin.UserID;
        // The country code is sent with a leading plus, so "1" becomes "+1"; every request that
        // carries "code" applies the same prefix.
        param["code"] = "+" + code;
        param["mima"] = UILogin.UserPassWord;//已是密码的MD5
        Request(GetBaseParamString("sLogin", param));
    }

    //游客登录
    public void ZSDKStartVisLogin(string strNum)
    {
        // Visitor login sends only the supplied number; the result is handled by sLoginCall with
        // type "vlogin".
        var param = new Dictionary<string, object>();
        param["mobileNum"] = strNum;
        Request(GetBaseParamString("visitorLogin", param));
    }

    public void ZSDKStartFacebookLogin()
    {
        // Carries no extra parameters; the outcome is reported through sLoginCall with type
        // "facebook_login".
        var param = new Dictionary<string, object>();
        Request(GetBaseParamString("sFacebookLogin", param));
    }

    //获取验证码
    public void ZSDKGetVailNum(VailNumType type, string code, string strPhoneNum)
    {
        var param = new Dictionary<string, object>();
        // Maps the enum to the "itype" text the platform expects, e.g. CHANGEPASS becomes
        // "updatemima". Any other enum value returns before a request is made.
        switch (type)
        {
            case VailNumType.REGISTER:
                param["itype"] = "register";
                break;
            case VailNumType.CHANGEPASS:
                param["itype"] = "updatemima";
                break;
            case VailNumType.ACCOUNTBINDING:
                param["itype"] = "bindmobile";
                break;
            default:
                return;
        }
        param["mobileNum"] = strPhoneNum;
        param["code"] = "+" + code;
        Request(GetBaseParamString("sGetVaildNum", param));
    }

    //俱乐部解散获取验证码
    public void ZSDKGetExitClubVaildNum(string code, string strPhoneNum, int club_id)
    {
        // Requests an SMS code for dissolving a club; the reply goes to sGetExitClubVaildNumCall.
        var param = new Dictionary<string, object>();
        param["code"] = "+" + code;
        param["mobileNum"] = strPhoneNum;
        param["itype"] = "exitclub";
        // The club id is sent as a decimal string, like other numeric fields in these requests.
        param["clubid"] = club_id.ToString();
        Request(GetBaseParamString("sGetExitClubVaildNum", param));
    }

    //俱乐部解散验证操作
    public void ZSDKExitClubVaildNums(string code, string strPhoneNum, string vnum, int club_id)
    {
        // Submits the received code together with phone and club id; sExitClubVaildNumsCall
        // handles the reply and passes its exit_code to UIDismissClub.
        var param = new Dictionary<string, object>();
        param["code"] = "+" + code;
        param["mobileNum"] = strPhoneNum;
        param["vnum"] = vnum;
        param["itype"] = "exitclub";
        param["clubid"] = club_id.ToString();
        Request(GetBaseParamString("sExitClubVaildNums", param));
    }

    /// <summary>
    /// The reply arrives at sGetExitClubVaildNumByOtherCall, which sends the exit-club protocol
    /// itself when it succeeds.
    /// </summary>
    public void SendExitClubVaildNumsByOther(int clubid)
    {
        var param = new Dictionary<string, object>();
        param["clubid"] = clubid.ToString();
        Request(GetBaseParamString("sExitClubVaildNumsByOther", param));
    }

    //支付操作
    public void ZSDKStartPay(int id)
    {
        var param = new Dictionary<string, object>();
        // GetBaseParamString writes "uri" again with the same value, so this earlier assignment
        // has no effect on the JSON sent.
        param["uri"] = "sPay";
        param["id"] = id.ToString();
        param["roleid"] = AvatarUtility.GetPlayerID().ToString();
        // The review sid field is present only while TagDef.isLimit is true; otherwise the key is
        // absent, not empty.
        if (TagDef.isLimit)
        {
            param["sid"] = TagDef.review_sid;
        }
		Request (GetBaseParamString ("sPay", param));
    }

    /// <summary>
    /// Same as ZSDKStartPay plus platform name, language and the price fields. The displayed price
    /// text goes under the "code" key, not under a dial code.
    /// </summary>
    public void ZSDKStartPayAndroid(int id, int iLangType, string strName, string strPriceDis, string strPrice)
    {
        var param = new Dictionary<string, object>();
        param["uri"] = "sPay";
        param["id"] = id.ToString();
        param["roleid"] = AvatarUtility.GetPlayerID().ToString();
        if (TagDef.isLimit)
        {
            param["sid"] = TagDef.review_sid;
        }
        // Always the constant from ZSDKGetPlatformName.
        param["platformName"] = ZSDKGetPlatformName();
        param["langType"] = iLangType.ToString();
        param["name"] = strName;
        param["code"] = strPriceDis;
        param["price"] = strPrice;
        Request(GetBaseParamString("sPay", param));
    }

    //手机注册
    public void ZSDKStartRegister(string password, string email, string code)
    {
        // Phone number and verification code are taken from the static UIRegister fields filled by
        // the registration form.
        var param = new Dictionary<string, object>();
        param["mobileNum"] = UIRegister.strPhoneNum;
        param["vnum"] = UIRegister.strVailNum;
        // Only the lowercased MD5 string of the password is sent. The same transform is used for
        // password change and account binding, so the stored forms match.
        param["password"] = Utilities.MD5Str(password).ToLower();
        param["email"] = email;
        param["code"] = "+" + code;
        Request(GetBaseParamString("sRregisterByMobileNums", param));
    }

    //验证验证码
    public void ZSDKCheckVailNum(VailNumType type, string code)
    {
        // The phone and code come from UIRegister statics, not from parameters, so the form must
        // have stored them first.
        var param = new Dictionary<string, object>();
        param["mobileNum"] = UIRegister.strPhoneNum;
        param["vnum"] = UIRegister.strVailNum;
        param["code"] = "+" + code;
        // Unlike ZSDKGetVailNum, the purpose goes under the key "type" instead of "itype". An
        // unknown enum value again skips the request.
        switch (type)
        {
            case VailNumType.REGISTER:
                param["type"] = "register";
                break;
            case VailNumType.CHANGEPASS:
                param["type"] = "updatemima";
                break;
            case VailNumType.ACCOUNTBINDING:
                param["type"] = "bindmobile";
                break;
            default:
                return;
        }
        Request(GetBaseParamString("sVaildNum", param));
    }

    //密码修改成功
    public void ZSDKStartChangePassWord(string password, string code)
    {
        // Password change reuses the phone and SMS code already verified through UIRegister;
        // sUpdateMimaCall handles the reply.
        var param = new Dictionary<string, object>();
        param["mobileNum"] = UIRegister.strPhoneNum;
        param["vnum"] = UIRegister.strVailNum;
        param["password"] = Utilities.MD5Str(password).ToLower();
        param["code"] = "+" + code;
        Request(GetBaseParamString("sUpdateMima", param));
    }

    //登出操作
    public void ZSDKLogout()
    {
        // Result handled by sLogoutCall, which clears the saved password and returns to login on
        // success.
        var param = new Dictionary<string, object>();
        Request(GetBaseParamString("sLogout", param));
    }

    //绑定账号操作
    public void ZSDKStartAccountbinding(string password, string code)
    {
        // Binds the current visitor account to a phone number; the reply goes to sVisAccountCall.
        var param = new Dictionary<string, object>();
        param["code"] = "+" + code;
        param["mobileNum"] = UIRegister.strPhoneNum;
        param["vnum"] = UIRegister.strVailNum;
        param["password"] = Utilities.MD5Str(password).ToLower();

        // The UILogin credentials are overwritten before the request is sent. sVisAccountCall
        // writes these same values to PlayerPrefs on success, and they stay changed in memory even
        // if binding fails.
        UILogin.UserID = UIRegister.strPhoneNum;
        UILogin.UserPassWord = param["password"].ToString();
        Request(GetBaseParamString("sVisAccount", param));
    }

    /// <summary>
    /// isTimelineCb is sent as its integer text, e.g. 1 becomes "1".
    /// </summary>
    public void SendWXText(string txt, int isTimelineCb)
    {
        var param = new Dictionary<string, object>();
        param["txt"] = txt;
        param["isTimelineCb"] = isTimelineCb.ToString();
        Request(GetBaseParamString("sendWXText", param));
    }

    public void SendWXImage(byte[] bytedata, int isTimelineCb)
    {
        var param = new Dictionary<string, object>();
        param["isTimelineCb"] = isTimelineCb.ToString();
        // The whole array is Base64-encoded into "bmp"; bytedata must be non-null because its
        // Length is read.
        param["bmp"] = System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        Request(GetBaseParamString("sendWXImage", param));
    }

    /// <summary>
    /// Combines link fields with a Base64 thumbnail in "bmp", so bytedata must be non-null.
    /// </summary>
    public void SendWXWebpage(string title, string desc, string url, byte[] bytedata, int isTimelineCb)
    {
        var param = new Dictionary<string, object>();
        param["title"] = title;
        param["desc"] = desc;
        param["url"] = url;
        param["isTimelineCb"] = isTimelineCb.ToString();
        param["bmp"] = System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        Request(GetBaseParamString("sendWXWebpage", param));
    }

    public void SendBitmapAndWordsToFriends(string title, string summary, string targetUrl, bool isText, byte[] bytedata, bool bPokerRecordShare = false)
    {
        var param = new Dictionary<string, object>();
        param["title"] = title;
        param["summary"] = summary;
        param["targetUrl"] = targetUrl;
        // Booleans are sent as "1" or "0" strings rather than JSON true or false.
        param["isText"] = isText ? "1" : "0";
        param["isPokerRecord"] = bPokerRecordShare ? "1" : "0";
        param["bmp"] = System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        Request(GetBaseParamString("sendBitmapAndWordsToFriends", param));
    }

    /// <summary>
    /// Same payload as SendBitmapAndWordsToFriends minus the isPokerRecord flag.
    /// </summary>
    public void SendBitmapAndWordsToQzone(string title, string summary, string targetUrl, bool isText, byte[] bytedata)
    {
        var param = new Dictionary<string, object>();
        param["title"] = title;
        param["summary"] = summary;
        param["targetUrl"] = targetUrl;
        param["isText"] = isText ? "1" : "0";
        param["bmp"] = System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        Request(GetBaseParamString("sendBitmapAndWordsToQzone", param));
    }

    //回调操作
    public void ZSDKPlatformCallBack(string strJson)
    {
        // Entry point for results from the native side. Malformed JSON, a missing or empty "uri",
        // or a "uri" with no registered handler is dropped without any message.
        Dictionary<string, object> data = GetJsonObject(strJson);
        if (data != null && data.ContainsKey("uri"))
        {
            string strValue = data["uri"].ToString();
            // The handler receives the full dictionary, so it can read the z_rs result and any
            // extra fields the platform adds.
            if (strValue.Length > 0 && CallbackSet.ContainsKey(strValue))
            {
                CallbackSet[strValue](data);
            }
        }
    }

    //无网络返回
    private void sNonetwork(Dictionary<string, object> data)
    {
        // The blocking wait indicator is hidden first, whichever request failed.
        UIWaitBlock.HideUI();
        string strUri = data["oUri"].ToString();
        // "oUri" names the request that could not reach the network; only the login actions get
        // the invitation and relogin handling below.
        if (strUri == "visitorLogin" || strUri == "sLogin" || strUri == "sloginFb")
        {
            // During an invitation-code or relogin flow, the disconnect dialog is shown instead of
            // the login screen message, and the flag is cleared so the next failure takes the
            // normal path.
            if (LoginMgr.iTempInvitationCode != -1)
            {
                Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
                LoginMgr.iTempInvitationCode = -1;
            }
            else if (LoginMgr.isReLogin)
            {
                Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
                LoginMgr.isReLogin = false;
            }
            else
            {
                // Ordinary login: show the network error and make the login button usable again if
                // the login form exists.
                string strServerErrorDes = StringUtility.Localize(20000231, "操作失败，请检查网络设置");
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
                UILogin formLayout = UIFormManager.GetForm<UILogin>();
                if (formLayout)
                {
                    formLayout.ShowLoginBtn();
                }
            }

        }
        else if (strUri == "sGetVaildNum" || strUri == "sVaildNum" || strUri == "sRregisterByMobileNums" || strUri == "sUpdateMima" || strUri == "sVisAccount")
        {
            string strServerErrorDes = StringUtility.Localize(20000231, "操作失败，请检查网络设置");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            // Any other "oUri" only produces a log line and no UI change.
            Debug.Log(" sNonetwork wrong type ");
        }
    }

    //初始化返回
    private void sInitCall(Dictionary<string, object> data)
    {
        // Sets the flag regardless of the payload contents.
        bInited = true;
    }

    //获取经常以后token码
    public void sGetNewTokenCall(Dictionary<string, object> data)
    {
        // On success the new token from the reply is passed to ReLogin. On failure only the
        // invitation or relogin flows react, with a disconnect dialog and a flag reset; otherwise
        // nothing happens.
        string rs = data[SDKConstValue.z_rs].ToString();
        if (rs == SDKConstValue.z_succ)
        {
            string t_token = string.Empty;
            t_token = data["token"].ToString();
            Singleton<GameSystem>.Instance.mClient.ReLogin(t_token);
        }
        else if (LoginMgr.iTempInvitationCode != -1)
        {
            Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
            LoginMgr.iTempInvitationCode = -1;
        }
        else if (LoginMgr.isReLogin)
        {
            Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
            LoginMgr.isReLogin = false;
        }
    }

    //登录后返回
    private void sLoginCall(Dictionary<string, object> data)
    {
        // The register form is closed before the result is examined, so it closes on both success
        // and failure.
        UIFormManager.CloseForm<UIRegister>();
        string rs = data[SDKConstValue.z_rs].ToString();
        if (rs == SDKConstValue.z_succ)
        {
            // In invitation-code or relogin flows the wait indicator is left visible on success;
            // only a normal login hides it here.
            if (LoginMgr.iTempInvitationCode == -1 && !LoginMgr.isReLogin)
            {
                UIWaitBlock.HideUI();
            }
            
            // The login type selects the source code passed to OnPlatformLogin: "vlogin" gives 2,
            // "facebook_login" gives 3, anything else gives 1.
            string logintype = data["type"].ToString();
            if (logintype == "vlogin")  //游客登录
            {
                Singleton<GameSystem>.Instance.mClient.OnPlatformLogin(data["uid"].ToString(), data, 2);
            }
            else if (logintype == "facebook_login") //fackbooklogin
            {
                Singleton<GameSystem>.Instance.mClient.OnPlatformLogin(data["uid"].ToString(), data, 3);
            }
            else
            {
                Singleton<GameSystem>.Instance.mClient.OnPlatformLogin(data["uid"].ToString(), data, 1);
            }
        }
        else
        {
            // Failures inside the invitation or relogin flows show only the disconnect dialog,
            // reset their flag and skip all messages below.
            if (LoginMgr.iTempInvitationCode != -1)
            {
                Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
                LoginMgr.iTempInvitationCode = -1;
                return;
            }

            if (LoginMgr.isReLogin)
            {
                Singleton<GameSystem>.Instance.mClient.ShowDisconnectConfirm();
                LoginMgr.isReLogin = false;
                return;
            }

            // Normal failure path: hide the wait indicator and set the SYisAduoLogin preference to
            // LOGIN_ITNERNAL before choosing a message.
            UIWaitBlock.HideUI();
            PlayerPrefs.SetInt("SYisAduoLogin", LoginType.LOGIN_ITNERNAL);
            UILogin formLayout = UIFormManager.GetForm<UILogin>();
            // When the login form is missing or hidden, the client returns to the login screen;
            // when it is showing, only its button is re-enabled.
            if (formLayout == null || !formLayout.IsShowed())
            {
                Singleton<GameSystem>.Instance.mClient.ReturnToLogin();
            }
            else if (formLayout.IsShowed())
                formLayout.ShowLoginBtn();


            // The block handling and its message, if any, are delegated to TipsBeLimisLogin.
            // Result codes not matched by any branch below show no message.
            if (rs == SDKConstValue.z_conferred_login) //用户被限制
            {
                TipsBeLimisLogin(data);
            }
            else if (rs == SDKConstValue.z_register_over_count) //次数上线
            {
                string strServerErrorDes = StringUtility.Localize(20000277, "该手机今天注册的次数已经达到上限");
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
            }
            else if (rs == SDKConstValue.z_login_with_no_persion) //无账号
            {
                // A visitor whose account no longer exists loses the stored SYGAMEUserID,
                // silently; a phone login instead reports an unregistered number.
                string logintype = data["type"].ToString();
                if (logintype == "vlogin")  //游客登录
                {
                    PlayerPrefs.SetString("SYGAMEUserID", string.Empty);
                }
                else
                {
                    string strServerErrorDes = StringUtility.Localize(20000184, "该手机号还未注册");
                    UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
                }
            }
            else if (rs == SDKConstValue.z_login_with_error_pwd) //密码错误
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000293, "密码错误"), null);
            }
            else if (rs == SDKConstValue.z_login_info_faild) //登录失败
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000311, "登陆失败"), null);
            }
            else if (rs == SDKConstValue.z_message_close)//地区未开放
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000294, "该地区未开放"), null);
            }
            else if (rs == SDKConstValue.z_visitor_create_faild) //游客创建失败
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000308, "游客创建失败"), null);
            }
            else if (rs == SDKConstValue.z_visitor_login_faild) //游客登录失败
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000309, "游客登录失败"), null);
            }
            else if (rs == SDKConstValue.z_visitor_bind_by_other) //游客绑定别人
            {
                string logintype = data["type"].ToString();
                if (logintype == "vlogin")  //游客登录
                {
                    PlayerPrefs.SetString("SYGAMEUserID", string.Empty);
                    UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000310, "该游客已绑定手机号，请使用手机号登录"), null);
                }
            }
            else if (rs == "-41001"
                || rs == "-41002"
                || rs == "-41003"
                || rs == "-41005")
            {
                // These four literal codes share one generic HUD error rather than a message box.
                HUDInfo.ShowErrorMsg(StringUtility.Localize(20000019, "提示"));
            }
        }
    }

    //获取验证码返回
    public void sGetVaildNumCall(Dictionary<string, object> data)
    {
        // A missing z_rs leaves rs empty, which matches no branch and falls to the generic failure
        // message.
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            UIRegister uiRegister = UIFormManager.GetForm<UIRegister>();
            if (uiRegister != null)
            {
                uiRegister.OnGetVailCode();
            }
        }
        else if (rs == SDKConstValue.z_mobile_use_error)
        {
            // The platform echoes the request's "itype", which selects the text: "register"
            // reports an already registered number, "updatemima" an unregistered one, anything
            // else or a missing value an already bound number.
            string strdifType = string.Empty;
            if (data.ContainsKey("itype"))
            {
                strdifType = data["itype"].ToString();
            }

            string strServerErrorDes = string.Empty;
            if (strdifType == "register")
            {
                strServerErrorDes = StringUtility.Localize(20000171, "该手机号已经注册");
            }
            else if (strdifType == "updatemima")
            {
                strServerErrorDes = StringUtility.Localize(20000184, "该手机号还未注册");
            }
            else
            {
                strServerErrorDes = StringUtility.Localize(20000230, "该手机号已绑定");
            }
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_message_close)//地区未开放
        {
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000294, "该地区未开放"), null);
        }
        else if (rs == SDKConstValue.z_conferred_login)
        {
            TipsBeLimisLogin(data);
        }
        else if (rs == SDKConstValue.z_register_over_count)
        {
            string strServerErrorDes = StringUtility.Localize(20000277, "该手机今天注册的次数已经达到上限");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_send_valid_just_go)
        {
            string strServerErrorDes = StringUtility.Localize(20000295, "请勿频繁获取验证码");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000172, "获取验证码失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }

    }

    /// <summary>
    /// Handles the SMS code request for club dissolution. On success it calls UIDismissClub.RushBtn
    /// when that form exists; otherwise each known code gets its own message and unknown or missing
    /// codes get the generic failure text.
    /// </summary>
    public void sGetExitClubVaildNumCall(Dictionary<string, object> data)
    {
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            UIDismissClub uiDismissClub = UIFormManager.GetForm<UIDismissClub>();
            if (uiDismissClub != null)
            {
                uiDismissClub.RushBtn();
            }
        }
        else if (rs == SDKConstValue.z_message_close)//地区未开放
        {
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000294, "该地区未开放"), null);
        }
        else if (rs == SDKConstValue.z_send_valid_just_go)
        {
            string strServerErrorDes = StringUtility.Localize(20000295, "请勿频繁获取验证码");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_create_vaildnum_faild)
        {
            string strServerErrorDes = StringUtility.Localize(20000330, "创建验证码失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_number_prohibit_use) //禁用
        {
            string strServerErrorDes = StringUtility.Localize(20000331, "号段被禁止使用");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000172, "获取验证码失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }

    public void sExitClubVaildNumsCall(Dictionary<string, object> data)
    {
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        // exit_code defaults to 0 when the success reply omits it. When present it must be an
        // integer string, since int.Parse throws on anything else.
        int code = 0;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            if (data.ContainsKey("exit_code"))
            {
                // The parsed code is handed to UIDismissClub.ExitClubVaildNumCall only if that
                // form is open; with no form the success is not acted on.
                code = int.Parse(data["exit_code"].ToString());
            }
            UIDismissClub uiDismissClub = UIFormManager.GetForm<UIDismissClub>();
            if (uiDismissClub != null)
            {
                uiDismissClub.ExitClubVaildNumCall(code);
            }
        }
        else if (rs == SDKConstValue.z_message_close)//地区未开放
        {
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000294, "该地区未开放"), null);
        }
        else if (rs == SDKConstValue.z_error_vaildnum)
        {
            string strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_mobile_use_error)
        {
            string strServerErrorDes = StringUtility.Localize(20000184, "该手机号还未注册");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_vaildnum_over_time)
        {
            string strServerErrorDes = StringUtility.Localize(20000342, "验证码已失效，请重新申请");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }
    /// <summary>
    /// Unlike the other club handlers, this one does not hide the wait indicator.
    /// </summary>
    public void sGetExitClubVaildNumByOtherCall(Dictionary<string, object> data)
    {
        string rs = string.Empty;
        int code = 0;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            if (data.ContainsKey("exit_code"))
            {
                code = int.Parse(data["exit_code"].ToString());
            }
            // The exit request uses ClubUtility.SelectClubID, not the club id that was sent to the
            // platform, together with the parsed exit code (0 when absent).
            ClubProtocol.SendExitClub(ClubUtility.SelectClubID, code);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000341, "解散俱乐部失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }



    //注册手机回调操作
    public void sRregisterByMobileNumsCall(Dictionary<string, object> data)
    {
        // Every branch sets a message, and exactly one message box is shown at the end whatever
        // the result.
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        string strServerErrorDes = string.Empty;

        if (rs == SDKConstValue.z_mobile_use_error)
        {
            strServerErrorDes = StringUtility.Localize(20000171, "该手机号已经注册");
        }
        else if (rs == SDKConstValue.z_message_close) //地区未开放
        {
            strServerErrorDes = StringUtility.Localize(20000294, "该地区未开放");
        }
        else if (rs == SDKConstValue.z_error_vaildnum)
        {
            strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
        }
        else if (rs == SDKConstValue.z_login_info_faild)
        {
            // This code shows key 20000296 and sends the client back to login when the login form
            // is missing or hidden.
            strServerErrorDes = StringUtility.Localize(20000296, "注册成功");
            UILogin formLayout = UIFormManager.GetForm<UILogin>();
            if (formLayout == null || !formLayout.IsShowed())
            {
                Singleton<GameSystem>.Instance.mClient.ReturnToLogin();
            }
        }
        else
        {
            strServerErrorDes = StringUtility.Localize(20000181, "注册失败");
        }
        // The single shared message box for all outcomes of registration.
        UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
    }

    //密码修改操作回调
    public void sUpdateMimaCall(Dictionary<string, object> data)
    {
        // On success the saved SYUserPassword preference is emptied and UIRegister.OnChangePassOK
        // is called if the form exists; failures map to specific or generic messages.
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            // Clearing the saved password means the next start has no stored password for the old
            // credentials.
            PlayerPrefs.SetString("SYUserPassword", string.Empty);
            UIRegister uiRegister = UIFormManager.GetForm<UIRegister>();
            if (uiRegister)
            {
                uiRegister.OnChangePassOK();
            }
        }
        else if (rs == SDKConstValue.z_mobile_use_error)
        {
            string strServerErrorDes = StringUtility.Localize(20000184, "该手机号还未注册");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_message_close)//地区未开放
        {
            string strServerErrorDes = StringUtility.Localize(20000294, "该地区未开放");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_error_vaildnum)
        {
            string strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000185, "修改密码失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }

    //账号登出操作回调
    public void sLogoutCall(Dictionary<string, object> data)
    {
        // Does not touch the wait indicator. On success it clears the saved password, resets the
        // login preference to LOGIN_ITNERNAL and returns to login unless that form is already
        // showing.
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            PlayerPrefs.SetString("SYUserPassword", string.Empty);
            PlayerPrefs.SetInt("SYisAduoLogin", LoginType.LOGIN_ITNERNAL);
            UILogin formLayout = UIFormManager.GetForm<UILogin>();
            if (formLayout == null || !formLayout.IsShowed())
            {
                Singleton<GameSystem>.Instance.mClient.ReturnToLogin();
            }
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000186, "注销失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }

    }

    //验证验证码回调
    public void sVaildNumCall(Dictionary<string, object> data)
    {
        // Handles the reply to ZSDKCheckVailNum. Success hands control to
        // UIRegister.OnCheckVailOk; an expired or wrong code and any unmatched result show the SMS
        // error texts.
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            UIRegister uiRegister = UIFormManager.GetForm<UIRegister>();
            if (uiRegister != null)
            {
                uiRegister.OnCheckVailOk();
            }
        }
        else if (rs == SDKConstValue.z_mobile_use_error)
        {
            string strdifType = string.Empty;
            if (data.ContainsKey("itype"))
            {
                strdifType = data["itype"].ToString();
            }
            // Unlike sGetVaildNumCall, a phone-in-use error without an "itype" ends here with no
            // message at all.
            if (strdifType == string.Empty)
            {
                return;
            }

            string strServerErrorDes = string.Empty;
            if (strdifType == "register")
            {
                strServerErrorDes = StringUtility.Localize(20000171, "该手机号已经注册");
            }
            else if (strdifType == "updatemima")
            {
                strServerErrorDes = StringUtility.Localize(20000184, "该手机号还未注册");
            }
            else
            {
                strServerErrorDes = StringUtility.Localize(20000230, "该手机号已绑定");
            }
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_message_close)//地区未开放
        {
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(20000294, "该地区未开放"), null);
        }
        else if (rs == SDKConstValue.z_error_vaildnum)
        {
            string strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else if (rs == SDKConstValue.z_vaildnum_over_time)
        {
            string strServerErrorDes = StringUtility.Localize(20000342, "验证码已失效，请重新申请");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
        else
        {
            string strServerErrorDes = StringUtility.Localize(20000182, "短信验证码错误");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }

    //账号绑定回调
    public void sVisAccountCall(Dictionary<string, object> data)
    {
        // Only success, z_bind_by_other and z_bind_faild produce a response; any other code just
        // hides the wait indicator.
        UIWaitBlock.HideUI();
        string rs = string.Empty;
        if (data.ContainsKey(SDKConstValue.z_rs))
        {
            rs = data[SDKConstValue.z_rs].ToString();
        }

        if (rs == SDKConstValue.z_succ)
        {
            //"账号绑定成功"
            string strServerErrorDes = StringUtility.Localize(20000228, "账号绑定成功");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
            UIFormManager.CloseForm<UIRegister>();
            // The credentials saved here are the UILogin values set in ZSDKStartAccountbinding.
            // The stored visitor id is cleared, so later automatic logins use the phone account.
            LoginMgr.iLoginType = LoginType.LOGIN_ZSDK;
            PlayerPrefs.SetString("SYUserID", UILogin.UserID);
            PlayerPrefs.SetString("SYUserPassword", UILogin.UserPassWord);
            PlayerPrefs.SetInt("SYisAduoLogin", LoginType.LOGIN_ZSDK);
            PlayerPrefs.SetString("SYGAMEUserID", string.Empty);
            UIMe uiMe = UIFormManager.GetForm<UIMe>();
            if (uiMe)
            {
                uiMe.ReSetSystemUI();
            }
        }
        else if (rs == SDKConstValue.z_bind_by_other)
        {
            string strServerErrorDes = StringUtility.Localize(20000230, "该手机号已绑定");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
            UIFormManager.CloseForm<UIRegister>();
        }
        else if (rs == SDKConstValue.z_bind_faild)
        {
            //"账号绑定失败"
            string strServerErrorDes = StringUtility.Localize(20000227, "账号绑定失败");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
        }
    }

    //消息提示
    public void sShowNotMessage(Dictionary<string, object> data)
    {
        // A missing "msg" still adds a notice, with empty text.
        string strMsg = string.Empty;
        if (data.ContainsKey("msg"))
        {
            strMsg = data["msg"].ToString();
        }
        UITopNotice.AddNotice_PushMessage(strMsg);
    }

    //回调操作
    public void sPayCall(Dictionary<string, object> data)
    {
		// Unlike the other handlers, this one does not hide the wait indicator.
		string rs = string.Empty;
		if (data.ContainsKey(SDKConstValue.z_rs))
		{
			rs = data[SDKConstValue.z_rs].ToString();
		}
		
		string strServerErrorDes = string.Empty;
		// Codes "0", "1" and "-7" return without any dialog; "-1", "-2" and "-6" get their own
		// texts; any other value, including a missing code, gets the generic order failure text.
		// For example, "-3" shows key 20000208.
		if (rs == "0")
		{
			//"充值订单申请成功！"
			return;
		}
		else if (rs == "1")
		{
			//"充值订单申请失败！"
			return;
		}
		else if (rs == "-1")
		{
			//"您的账号已禁止支付！"
			strServerErrorDes = StringUtility.Localize (20000207, "您的账号已禁止支付！");
		}
		else if (rs == "-2")
		{
			//"请等待上笔订单处理完成！"
			strServerErrorDes = StringUtility.Localize (20000206, "请等待上笔订单处理完成！");
		}

		else if (rs == "-7")
		{
			//"支付功能已关闭！"
			return;
		}
		else if (rs == "-6")
		{
			//"商品出错，请联系客服！"
			strServerErrorDes = StringUtility.Localize (20000209, "商品出错，请联系客服！");
		}
		else 
		{
			//"创建订单失败！"
			strServerErrorDes = StringUtility.Localize (20000208, "创建订单失败！");
		}
		UIMessageBox.ShowMessageOk (StringUtility.Localize (20000020, "提示"), strServerErrorDes, null);
    }

    /// <summary>
    /// Returns true only when it showed a block message; a missing, empty, unparsable or
    /// non-positive "etime" shows nothing and returns false.
    /// </summary>
    private bool TipsBeLimisLogin(Dictionary<string, object> data)
    {
        bool isRetrun = false;
        string strTime = string.Empty;
        if (data.ContainsKey("etime"))
        {
            strTime = data["etime"].ToString();
        }

        // TryParse leaves ltime at 0 on bad input, which the positive check then rejects.
        if (strTime != string.Empty)
        {
            long ltime = 0;
            long.TryParse(strTime, out ltime);
            if (ltime > 0)
            {
                // Both thresholds go through ServerTime.GetNowTick so they are in the same units
                // as etime. One is the value for ten years after now, the other is the value for
                // now.
                DateTime dt = DateTime.UtcNow.AddYears(10);
                DateTime gt = DateTime.UtcNow;
                long lBeginTime = Singleton<ServerTime>.Instance.GetNowTick(dt.Ticks);
                long lNowTime = Singleton<ServerTime>.Instance.GetNowTick(gt.Ticks);
                // A block end at or beyond the ten-year threshold is reported as permanent; one
                // between now and that threshold is shown with its end date; one already past
                // shows nothing.
                if (ltime >= lBeginTime)
                {
                    //"你的账号被永久封禁"
                    string strServerErrorDes = StringUtility.Localize(20000275, "你的账号被永久封禁");
                    UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
                    isRetrun = true;
                }
                else if (ltime >= lNowTime)
                {
                    // The block end is converted back to a DateTime and formatted as yyyy/MM/dd
                    // HH:mm after the localized prefix.
                    DateTime dtnew = Singleton<ServerTime>.Instance.ConvertIntDateTime(ltime);
                    //"你的账号被封禁至:"
                    string strServerErrorDes = StringUtility.Localize(20000276, "你的账号被封禁至:") + string.Format("{0:yyyy/MM/dd HH:mm}", dtnew);
                    UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strServerErrorDes, null);
                    isRetrun = true;
                }
            }
        }
        // Callers here ignore the result, so the message box is the only visible effect.
        return isRetrun;
    }

    /// <summary>
    /// Sends link, title and description as-is under the keys the native share action reads.
    /// </summary>
    public void ShareTextToFacebook(string contentURL, string contentTitle, string contentDescription)
    {
        var param = new Dictionary<string, object>();
        param["contentURL"] = contentURL;
        param["contentTitle"] = contentTitle;
        param["contentDescription"] = contentDescription;
        Request(GetBaseParamString("sendFBText", param));
    }

    /// <summary>
    /// Base64-encodes the whole image into "bmp"; bytedata must be non-null.
    /// </summary>
    public void SharePicToFacebook(byte[] bytedata)
    {
        var param = new Dictionary<string, object>();
        param["bmp"] = System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        Request(GetBaseParamString("sendFBPhoto", param));
    }

    /// <summary>
    /// Fixed string sent as platformName in ZSDKStartPayAndroid.
    /// </summary>
    public string ZSDKGetPlatformName()
    {
        return "android_velviros";
    }
}
