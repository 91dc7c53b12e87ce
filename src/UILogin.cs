/*
 * Runs the login screen. On Start it makes sure the shared UISystem and UITopNotice panels exist
 * under Anchor_Center, and it fills the server picker. On each show it restores the saved account,
 * area and logo from PlayerPrefs. The public startup methods (version check, review-limit check,
 * SDK init, broadcast download, BeginGame) either run as coroutines or are called directly, and
 * they leave their results in TagDef flags, properties or static fields. Every manual login path
 * first asks AssetUpdate to check resources and hands off to ZSDK only if no update is found;
 * otherwise an exit prompt is shown. iCurChooseCountry set to -1 means no area is chosen, which
 * blocks password and automatic logins.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;
using System.Text;

public class UILogin : UIForm
{
    /// <summary>
    /// One server-picker entry: the caption shown in the list, plus the endpoint that choosing it
    /// selects.
    /// </summary>
    struct SAddress
    {
        public SAddress(string caption, string ip, int port)
        {
            Caption = caption;
            IP = ip;
            Port = port;
        }
        public string Caption;
        public string IP;
        public int Port;
    };
    /// <summary>
    /// Filled in Start. OnSelectionChange finds an entry by comparing Caption with ltServer.value
    /// and takes the first match, so captions act as keys and must stay unique.
    /// </summary>
    private List<SAddress> ltSData = new List<SAddress>();

    public GameObject goLogin;
    public GameObject goLoading;

    public UIInput edUserName;
    public UIInput edPassword;

    public UIButton btnRegister;

    public UIPopupList ltServer;

    public UILabel lbCurChoose;

    public UILabel lbVersion;

    public UIButton btGuest;

    public UISprite spLoading;
    public UILabel lbLoading;

    public UILabel lbArea;

    public UILabel lbForGetPassWorld;
    public GameObject goTipsForGet;

    public GameObject goLanguage;
    public UILabel ul_language;
    public UILabel ul_Local;
    public UILabel ul_Number;
    public UILabel ul_Password;
    public UILabel ul_Foegetpassword;
    public UILabel ul_Guest;
    public UILabel ul_Login;
    public UISprite spLogin;

    /// <summary>
    /// The current endpoint. OnSelectionChange and SetClosedBetaVersion overwrite it.
    /// </summary>
    string sIP = "192.168.1.128";
    int sPort = 60005;
    /// <summary>
    /// Index into the country-code config, loaded from SY_LastChooseCCode with a default of 1. A
    /// value of -1 means no valid area and stops OnClickLogin, DoingLogin and AutoLogin.
    /// </summary>
    int iCurChooseCountry;

    /// <summary>
    /// Starts at 0 and changes only in OnChooseLanguageBack. It is passed to the language list as
    /// the preselected entry.
    /// </summary>
    int iCurChooseLanguage;

    /// <summary>
    /// Both lists are loaded lazily from config the first time a chooser opens while the list is
    /// empty.
    /// </summary>
    List<CfgDef.CFG_Countrycode> lstAllCityName = new List<CfgDef.CFG_Countrycode>();
    List<CfgDef.CFG_Language> lstAllLanguageName = new List<CfgDef.CFG_Language>();

    // 重登录标识
    public static bool isReConnect = false;
    void Start()
    {
        // The shared panels are created only when Anchor_Center exists. The server list below is
        // filled either way.
        GameObject goRoot = GameObject.Find("Anchor_Center");
        if (goRoot != null)
        {
            Transform goUISystem = goRoot.transform.Find("UISystem");
            if (goUISystem == null)
            {
                string path = "Prefab/UISystem";
                GameObject goUIS = Resources.Load(path) as GameObject;
                // The local position and scale are saved before reparenting and restored
                // afterwards, because assigning transform.parent keeps world space and would
                // otherwise change them.
                GameObject goUIStemp = GameObject.Instantiate(goUIS);
                if (goUIStemp != null)
                {
                    Vector3 vScale = goUIStemp.transform.localScale;
                    Vector3 vPos = goUIStemp.transform.localPosition;
                    goUIStemp.name = "UISystem";
                    goUIStemp.transform.parent = goRoot.transform;
                    goUIStemp.transform.localPosition = vPos;
                    goUIStemp.transform.localScale = vScale;
                }
                // UISystem starts hidden. _OnShow later turns it on or off from the F2BREAK client
                // switch.
                goUIStemp.SetActive(false);
            }
            // UITopNotice is looked up by name across the whole scene, not under the root. It is
            // created active.
            GameObject goUITopNotice = GameObject.Find("UITopNotice");
            if (goUITopNotice==null)
            {
                string path = "Prefab/UITopNotice";
                GameObject goUIT = Resources.Load(path) as GameObject;
                GameObject goUIStemp = GameObject.Instantiate(goUIT);
                if (goUIStemp != null)
                {
                    Vector3 vScale = goUIStemp.transform.localScale;
                    Vector3 vPos = goUIStemp.transform.localPosition;
                    goUIStemp.name = "UITopNotice";
                    goUIStemp.transform.parent = goRoot.transform;
                    goUIStemp.transform.localPosition = vPos;
                    goUIStemp.transform.localScale = vScale;
                    goUIStemp.gameObject.SetActive(true);
                }
            }
        }

        // The picker is hidden before it is filled. The list is still built so OnSelectionChange
        // can resolve a caption to an endpoint.
        CloseChooseInfo();
        ltSData.Clear();
        ltSData.Add(new SAddress("开发服务器A(6000)", "192.168.1.28", 6000));
        ltSData.Add(new SAddress("开发服务器B(6003)", "192.168.1.28", 6003));
        ltSData.Add(new SAddress("开发服务器Bgate2(60032)", "192.168.1.28", 60032));

        ltSData.Add(new SAddress("开发服务器C(7001)", "192.168.1.108", 7001));
        ltSData.Add(new SAddress("测试服务器(6005)", "192.168.1.28", 6005));

        ltSData.Add(new SAddress("外网（113.29）", "203.0.113.29", 6010));
        ltSData.Add(new SAddress("gate1（1.54）", "192.168.1.54", 6001));
        ltSData.Add(new SAddress("gate2（1.54）", "192.168.1.54", 6002));
        ltSData.Add(new SAddress("gate3（1.54）", "192.168.1.54", 6003));
        ltSData.Add(new SAddress("gate5（1.128）", "192.168.1.128", 30002));
        ltSData.Add(new SAddress("AppStore专服（6008）", "203.0.113.29", 6008));
        // The picker items are rebuilt from ltSData in the same order, so each caption is both the
        // display text and the lookup key.
        ltServer.items.Clear();
        foreach (SAddress add in ltSData)
        {
            ltServer.items.Add(add.Caption);
        }
        // This preselects by caption, so the string must match one of the added captions exactly,
        // including the full-width brackets.
        ltServer.value = "AppStore专服（6008）";
    }

    protected override void _OnShow()
    {
        spLogin.spriteName = "logo_table_v";
        // Any language other than ID 1 uses the "e_"-prefixed logo; for example, logo_table_v
        // becomes e_logo_table_v.
        if (LoginMgr.LanguageID != 1)
        {
            spLogin.spriteName = "e_" + spLogin.spriteName;
        }
        // Both panels start hidden. The login panel appears only through ShowLoginBtn.
        if (goLogin)
        {
            goLogin.SetActive(false);
        }
        if (goLoading)
        {
            goLoading.SetActive(false);
        }
        // Restores the saved values. The password field holds whatever was stored under
        // SYUserPassword, and OnClickLogin compares against that to detect an unchanged saved
        // hash.
        edUserName.value = PlayerPrefs.GetString("SYUserID", string.Empty);
        edPassword.value = PlayerPrefs.GetString("SYUserPassword", string.Empty);

        // A stored -1, or an index with no config entry, leaves the area unselected. In the second
        // case the field is reset to -1 so later checks treat it as unchosen.
        iCurChooseCountry = PlayerPrefs.GetInt("SY_LastChooseCCode", 1);
        if (iCurChooseCountry == -1)
        {
            lbArea.text = StringUtility.Localize(20000292, "请选择地区");
        }
        else
        {
            CfgDef.CFG_Countrycode cfgCode = Singleton<ConfCountrycode>.Instance.GetCfgItemByIDX(iCurChooseCountry);
            if (cfgCode==null)
            {
                lbArea.text = StringUtility.Localize(20000292, "请选择地区"); 
                iCurChooseCountry = -1;
            }
            else
            {
                lbArea.text = cfgCode.m_strName + " +" + cfgCode.m_strCode;
                // The area code is stored in LoginMgr, which is where the ZSDKStartLogin calls in
                // this class read it from.
                Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode = cfgCode.m_strCode;
            }
        }

        // The guest button stays hidden until ShowLoginBtn decides from TagDef.isLimit.
        if (btGuest)
        {
            btGuest.gameObject.SetActive(false);
        }
        GameObject goRoot = GameObject.Find("Anchor_Center");
        if (goRoot != null)
        {
            Transform goUISystem = goRoot.transform.Find("UISystem");
            if (goUISystem!=null)
            {
                GameObject goChild = goUISystem.gameObject;
                if(goChild)
                {
                    // Each time the form is shown, UISystem's visibility is set again from the
                    // F2BREAK switch.
                    bool bF2break= ClientSwitchUtility.GetSwitch(GameProtocol.ClientSwitchType.CLIENT_SWITCH_TYPE_F2BREAK);
                    goChild.SetActive(bF2break);
                }
            }
        }

        // During a relogin, AutoLogin is deferred 0.5 s through Invoke by method name, so renaming
        // AutoLogin would silently break this. Otherwise the login panel is shown only once
        // BeginGame has set isGameIng.
        if (Singleton<NetworkManager>.Instance.CurrentAction==NetworkAction.relogin)
        {
            Invoke("AutoLogin", 0.5f);
        }else
        if (Singleton<GameSystem>.Instance.isGameIng)
        {
            ShowLoginBtn();
        }

        // The login type goes back to internal unless the form is being reshown for a language
        // change.
        if (!LoginMgr.isChangeLangua)
        {
            LoginMgr.iLoginType = LoginType.LOGIN_ITNERNAL;
        }
        lbVersion.text = "ver " + TagDef.BundleVersion + "(" + TagDef.BundleVersionCode + ")";

        lbForGetPassWorld.text = StringUtility.Localize(10000090, "忘记密码");
        // Places the tip icon the label's width plus 20 units left of the label's x. For example,
        // x 100 and width 80 give 0, so the icon follows the length of the localized text.
        float x = lbForGetPassWorld.transform.localPosition.x - lbForGetPassWorld.width - 20;
        goTipsForGet.transform.localPosition = new Vector3(x, goTipsForGet.transform.localPosition.y,goTipsForGet.transform.localPosition.z);
    }

    /// <summary>
    /// Acts only if the relogin action is still pending when the Invoke fires, then dispatches on
    /// LoginMgr.iLoginType.
    /// </summary>
    void AutoLogin()
    {
        if (Singleton<NetworkManager>.Instance.CurrentAction == NetworkAction.relogin)
        {
            // 如果选择城市错误，拒绝任何自动登录
            if (iCurChooseCountry == -1)
            {
                Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.none;
                return;
            }

            // For an internal login no SDK call is made. The login panel is shown and the user
            // logs in by hand.
            if (LoginMgr.iLoginType == LoginType.LOGIN_ITNERNAL)
            {
                if (Singleton<GameSystem>.Instance.isGameIng)
                {
                    ShowLoginBtn();
                }
            }
            else if (LoginMgr.iLoginType == LoginType.LOGIN_ZSDK)
            {
                ZSDK.Instance.ZSDKStartLogin(Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode);
            }else if (LoginMgr.iLoginType==LoginType.LOGIN_ZSDK_VISTER)
            {
                // A guest relogin reuses the saved SYGAMEUserID, which is empty if none was
                // stored.
                string userId = PlayerPrefs.GetString("SYGAMEUserID", string.Empty);
                ZSDK.Instance.ZSDKStartVisLogin(userId);
            }else if (LoginMgr.iLoginType == LoginType.LOGIN_ZSDK_FACEBOOK)
            {
                ZSDK.Instance.ZSDKStartFacebookLogin();
            }
            // For every login type except the no-area case, the action is cleared and bAutoLogin
            // is set.
            Singleton<NetworkManager>.Instance.CurrentAction = NetworkAction.none;
            LoginMgr.bAutoLogin = true;
        }
    }

    /// <summary>
    /// 自动切换到到Beta
    /// </summary>
    void SetClosedBetaVersion()
    {
        // Turns off the register button component, hides the picker and fixes the endpoint to one
        // address and port.
        if (btnRegister != null)
        {
            btnRegister.enabled = false;
        }
        CloseChooseInfo();
        sIP = "203.0.113.29";
        sPort = 6010;
    }

    /// <summary>
    /// 隐藏与运行服设置相关的控件
    /// </summary>
    void CloseChooseInfo()
    {
        // Null-checked because both Start and SetClosedBetaVersion call it.
        if (ltServer != null)
        {
            ltServer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// crDownApkVerJson sets this to true when the online major version is not newer than the local
    /// one, and to false when an update is required.
    /// </summary>
    bool bNotDownloadNewClient = false;
    public bool BNotDownloadNewClient
    {
        get 
        {
            return bNotDownloadNewClient;
        }
        set
        {
            bNotDownloadNewClient = value;
        }
    }
    /// <summary>
    /// CheckApkLimit clears this, and only the last step of crDownApkLimitJson sets it, so true
    /// means the limit config was read through to the end.
    /// </summary>
    public bool isHaveGMLimt = false;
  
    /// <summary>
    /// Makes the broadcast download run at most once per instance.
    /// </summary>
    bool bAlreadyShowedBroadCast = false;

    /// <summary>
    /// Static flag, set on every path in crShowUIBroadcast where no broadcast form is shown.
    /// </summary>
    public static bool bCloseedShowBroadCast = false;
   
    /// <summary>
    /// 得到apk的版本
    /// </summary>
    public void CheckApkVersion()
    {
        // Runs asynchronously. The result ends up in BNotDownloadNewClient or in an update prompt.
        StartCoroutine(crDownApkVerJson());
    }
    public void CheckApkLimit()
    {
        isHaveGMLimt = false;
        StartCoroutine(crDownApkLimitJson());
    }
    IEnumerator crDownApkLimitJson()
    {
        // When IsBreakWWW returns false, no request is made and isHaveGMLimt stays false.
        if(!FunctionUtility.IsBreakWWW())
        {
            yield break;
        }
        string url = TagDef.GetUrlCheckLimit();
        // Shows a wait block with a 20 s timeout. This coroutine never hides it.
        UIWaitBlock.ShowUI(StringUtility.Localize(20000237, "Loading..."), 20f, false, true, true);
        WWW www = new WWW(url);
        yield return www;
        // An empty response and an empty JSON array both quit the application.
        if (string.IsNullOrEmpty(www.text))
        {
            LogMgr.Log(LogFilterType.LOG_UTILITY, "apk Limit is not exist in gmtools");
            Application.Quit();
            yield break;
        }
        List<object> lstVer = Json.Deserialize(www.text) as List<object>;
        if (lstVer.Count == 0)
        {
            LogMgr.Log(LogFilterType.LOG_UTILITY, "apk Limit is not empty in gmtools");
            Application.Quit();
            yield break;
        }
        string isLimit = string.Empty;
        string sid = string.Empty;
        string sip = string.Empty;
        string sport = string.Empty;
        string strIsTest = string.Empty;
        // Only the first array element is read, as a string-keyed map.
        Dictionary<string, object> mapVersion = lstVer[0] as Dictionary<string, object>;
        if (mapVersion.ContainsKey("review"))
        {
            isLimit = mapVersion["review"].ToString();
        }
        // "review" is parsed as an int: 1 turns limit mode on and any other number turns it off.
        int iResult = int.Parse(isLimit);
        TagDef.isLimit = iResult == 1 ? true : false;
        if (TagDef.isLimit)
        {
            if (mapVersion.ContainsKey("testing"))
            {
                strIsTest = mapVersion["testing"].ToString();
            }
            // If "testing" is absent or not a number, TryParse leaves iResult at 0, so
            // isTestInLimit becomes false.
            int.TryParse(strIsTest, out iResult);
            TagDef.isTestInLimit = iResult == 1 ? true : false;

            if (mapVersion.ContainsKey("review_sid"))
            {
                sid = mapVersion["review_sid"].ToString();
            }
            if (mapVersion.ContainsKey("review_sip"))
            {
                sip = mapVersion["review_sip"].ToString();
            }
            if (mapVersion.ContainsKey("review_sport"))
            {
                sport = mapVersion["review_sport"].ToString();
            }
            // The review server fields are copied even when missing, in which case they are empty
            // strings.
            TagDef.review_sid = sid;
            TagDef.review_sip = sip;
            TagDef.review_sport = sport;
        }

        // "multilang" missing turns the language selector on, present but empty turns it off, "1"
        // turns it on, and any other number turns it off.
        string isOpenLanguage = string.Empty;
        if (mapVersion.ContainsKey("multilang"))
        {
            isOpenLanguage = mapVersion["multilang"].ToString();
            if (!(string.IsNullOrEmpty(isOpenLanguage)))
            {
                TagDef.isOpenLanguage = int.Parse(isOpenLanguage) == 1 ? true : false;
            }
            else {
                TagDef.isOpenLanguage = false;
            }
            
        }
        else
        {
            TagDef.isOpenLanguage = true;
        }
        // Reached only after every field above has been read and parsed.
        isHaveGMLimt = true;
    }

    IEnumerator crDownApkVerJson()
    {
        if (!FunctionUtility.IsBreakWWW())
        {
            yield break;
        }
        string url = TagDef.GetUrlCheckVersion();
        // The wait block stays up when no update is needed and is hidden only before the prompt.
        UIWaitBlock.ShowUI(StringUtility.Localize(20000000, "检查版本..."), 20f, false, true, true);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.text))
        {
            LogMgr.Log(LogFilterType.LOG_UTILITY, "apk vision is not exist in gmtools");
            Application.Quit();
            yield break;
        }
        List<object> lstVer = Json.Deserialize(www.text) as List<object>;
        if (lstVer.Count == 0)
        {
            LogMgr.Log(LogFilterType.LOG_UTILITY, "apk vision is not empty in gmtools");
            Application.Quit();
            yield break;
        }
        string mainVer = string.Empty;
        string apkUrl = string.Empty;
        Dictionary<string, object> mapVersion = lstVer[0] as Dictionary<string, object>;
        if (mapVersion.ContainsKey("major"))
        {
            mainVer = mapVersion["major"].ToString();
        }

        if (mapVersion.ContainsKey("download"))
        {
            apkUrl = mapVersion["download"].ToString();
        }

        // Major versions are compared as integers with the local BundleVersionCode. For example,
        // online 12 against local 12 needs no download, while online 13 against local 12 shows the
        // prompt.
        int iOnlineMainVer = int.Parse(mainVer);
        int iLocalMainVer = int.Parse(TagDef.BundleVersionCode);

        if (iOnlineMainVer <= iLocalMainVer)
        {
            BNotDownloadNewClient = true;
        }
        else {
            UIWaitBlock.HideUI();
            BNotDownloadNewClient = false;
			// When confirmed, the message box calls OnConfirmDownObb on this object by name and
			// passes apkUrl as the message data.
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000001, "提示"), StringUtility.Localize(20000002, "游戏客户端必须更新才能继续游戏!"), this.gameObject, "OnConfirmDownObb", apkUrl);            
        }
    }
	/// <summary>
	/// Opens the download link taken from the message data, then quits so the new client can be
	/// installed.
	/// </summary>
	public void OnConfirmDownObb(UIMessageBox.Message msg)
    {
        string apkurl = msg.data.ToString();
        Application.OpenURL(apkurl);
        Application.Quit();
    }

    public void InitSDKCore()
    {
        StartCoroutine(crPlatformInitialize());
    }

    /// <summary>
    /// Starts SDK initialization only once, then polls bInited every 0.2 s. The loop has no limit
    /// of its own; the 8 s given to the wait block does not end it.
    /// </summary>
    IEnumerator crPlatformInitialize()
    {
        UIWaitBlock.ShowUI(StringUtility.Localize(20000003, "初始化内嵌平台..."), 8f, true, false, true);
        if(!ZSDK.Instance.bInited)
        {
            ZSDK.Instance.ZSDKInitialize();
        }
        while(!ZSDK.Instance.bInited)
        {
            yield return new WaitForSeconds(0.2f);
        }
        UIWaitBlock.HideUI();
    }

    public void DownBroadcast()
    {
        StartCoroutine(crShowUIBroadcast());
    }

    IEnumerator crShowUIBroadcast()
    {
        if(bAlreadyShowedBroadCast)
        {
            yield break;
        }

        // The flag is set before the request, so a second call made during the download returns at
        // once.
        bAlreadyShowedBroadCast = true;
        WWW wwwBroadCast = new WWW(TagDef.GetUrlGMNotice());
        yield return wwwBroadCast;
        // Hides any wait block left by earlier startup steps, whether or not a broadcast follows.
        UIWaitBlock.HideUI();
        if(string.IsNullOrEmpty(wwwBroadCast.text))
        {
            bCloseedShowBroadCast = true;
            yield break;
        }
		GameObject goForm = UIFormRes.GetUIForm("UIBroadCast", "Prefab/UIBroadCast", "Anchor_Center_Up");
        if(!goForm)
        {
            bCloseedShowBroadCast = true;
            yield break;
        }
        UIBroadcast frBC = goForm.GetComponent<UIBroadcast>();
        if(!frBC)
        {
            bCloseedShowBroadCast = true;
            yield break;
        }
        // The form is shown modally first, then fed the raw response text to parse.
        Singleton<UIFormManager>.Instance.ShowUIFormModal(frBC, UIForm.ShowHideDirection.none);

        frBC.ParseAndShowJson(wwwBroadCast.text);
    }

    public void BeginGame()
    {
        // Preloads the area list so OnClickChooseArea does not have to.
        lstAllCityName = Singleton<ConfCountrycode>.Instance.GetAllAreaName();
        // Records when resources were last checked, as DateTime ticks.
        Assets.Code.AutoUpdateRes.AssetUpdate.lLastResCheckTime = DateTime.Now.Ticks;
        Singleton<GameSystem>.Instance.isGameIng = true;
        // Renders the listed glyphs into the dynamic font before any text is shown.
        FixBrokenWord();
        LoginMgr.iLoginType = LoginType.LOGIN_ITNERNAL;
        // The saved SYisAduoLogin is compared with LoginType constants. The default 0 falls
        // through to showing the login panel unless it equals one of them.
        int iIsAduoLogin = PlayerPrefs.GetInt("SYisAduoLogin", 0);
        // For an SDK password login the area is read again. A missing or invalid area shows the
        // login panel instead of logging in.
        if (iIsAduoLogin == LoginType.LOGIN_ZSDK)
        {
            iCurChooseCountry = PlayerPrefs.GetInt("SY_LastChooseCCode", 1);
            if (iCurChooseCountry == -1)
            {
                lbArea.text = StringUtility.Localize(20000292, "请选择地区");
                ShowLoginBtn();
                return;
            }
            else
            {
                CfgDef.CFG_Countrycode cfgCode = Singleton<ConfCountrycode>.Instance.GetCfgItemByIDX(iCurChooseCountry);
                if (cfgCode == null)
                {
                    lbArea.text = StringUtility.Localize(20000292, "请选择地区");
                    iCurChooseCountry = -1;
                    ShowLoginBtn();
                    return;
                }
                else
                {
                    lbArea.text = cfgCode.m_strName + " +" + cfgCode.m_strCode;
                    Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode = cfgCode.m_strCode;
                }
            }
        }
        if (iIsAduoLogin == LoginType.LOGIN_ZSDK)
        {
            string usrname = PlayerPrefs.GetString("SYUserID");
            string usrpsd = PlayerPrefs.GetString("SYUserPassword");
            // Both saved values must be non-empty; otherwise the flow drops to ShowLoginBtn. The
            // saved password is passed as stored, that is, as the hash.
            if (usrname != null && usrpsd != null && usrname.Length > 0 && usrpsd.Length > 0)
            {
                DoingLogin(usrname, usrpsd);
                return;
            }
        }
        else if (iIsAduoLogin == LoginType.LOGIN_ZSDK_VISTER)
        {
            // Only the guest path shows a wait block here; the Facebook path does not.
            UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);
            string userId = PlayerPrefs.GetString("SYGAMEUserID", string.Empty);
            ZSDK.Instance.ZSDKStartVisLogin(userId);
            return;
        }
        else if (iIsAduoLogin == LoginType.LOGIN_ZSDK_FACEBOOK)
        {           
            ZSDK.Instance.ZSDKStartFacebookLogin();
            return;
        }
		// Reached for the internal type, for unknown types, and for an SDK login without saved
		// credentials.
		ShowLoginBtn();
	}

    /// <summary>
    /// Loads the character list once, caches it in chineseTxt, and asks baseFont's dynamic font to
    /// render those characters into its texture.
    /// </summary>
    public void FixBrokenWord()
    {
        if (chineseTxt == null)
        {
            chineseTxt = ((TextAsset)Resources.Load("SetupRes/Config/FixBrokenWord")).ToString();
        }
        baseFont.dynamicFont.RequestCharactersInTexture(chineseTxt);
    }

    string chineseTxt;
    public UIFont baseFont;

    public void ShowLoginBtn()
    {
        //关闭登录超时的重置
        ReSetCanLogin();
        // Shows the login panel, hides the loading bar, and relabels every control in the current
        // language.
        if (goLogin)
        {
            goLogin.SetActive(true);
        }
        if(goLoading)
        {
            goLoading.SetActive(false);
        }
        if(btGuest)
        {
            // The guest button is visible only in limit (review) mode.
            if(TagDef.isLimit)
            {
                btGuest.gameObject.SetActive(true);
            }
            else
            {
                btGuest.gameObject.SetActive(false);
            }
        }

        if (ul_language)
        {
            // The language button names the other language: with ID 1 it shows config entry 2, and
            // otherwise entry 1.
            switch (LoginMgr.LanguageID)
            {
                case 1:
                    CfgDef.CFG_Language cfg_l1 = Singleton<ConfLanguage>.Instance.GetCfgItemByIDX(2);
                    if (cfg_l1 != null)
                    {
                        ul_language.text = cfg_l1.m_strName;
                    }
                    break;
                default:
                    CfgDef.CFG_Language cfg_l2 = Singleton<ConfLanguage>.Instance.GetCfgItemByIDX(1);
                    if (cfg_l2 != null)
                    {
                        ul_language.text = cfg_l2.m_strName;
                    }
                    break;
            }
        }
        if (goLanguage)
        {
            // Visibility comes from TagDef.isOpenLanguage, which crDownApkLimitJson sets.
            goLanguage.SetActive(TagDef.isOpenLanguage ? true : false);
        }
        if (ul_Local)
        {
            ul_Local.text = StringUtility.Localize(40010060, "国家/地区");
        }
        if (ul_Number)
        {
            // Shows the entered account, or the localized placeholder when the account is empty.
            ul_Number.text = edUserName.value == string.Empty ? StringUtility.Localize(10000146, "手机号码") : edUserName.value;
        }
        if (ul_Password)
        {
            // The label changes only when the password is empty. A non-empty password keeps the
            // label's previous text.
            if (edPassword.value == string.Empty)
            {
                ul_Password.text = StringUtility.Localize(10000092, "输入密码");
            }
        }
        if (lbForGetPassWorld)
        {
            lbForGetPassWorld.text = StringUtility.Localize(10000090, "忘记密码?");
            float x = lbForGetPassWorld.transform.localPosition.x - lbForGetPassWorld.width - 20;
            goTipsForGet.transform.localPosition = new Vector3(x, goTipsForGet.transform.localPosition.y, goTipsForGet.transform.localPosition.z);
        }
        if (ul_Guest)
        {
            ul_Guest.text = StringUtility.Localize(10000095, "游客登录");
        }
        if (ul_Login)
        {
            ul_Login.text = StringUtility.Localize(50070006, "登          录");
        }
    }

    /// <summary>
    /// True while a login request is under way, so repeated clicks are ignored.
    /// </summary>
    bool bLogin = false;
    public void OnClickLogin()
    {
        //在等待登录时只能等待 不能重复登录
        if (bLogin == true)
        {
            return;
        }
        // The checks run in order: area, then account, then password. Each failure shows a message
        // box and returns with bLogin still false.
        if (iCurChooseCountry==-1)
        {
            string strErr = StringUtility.Localize(20000292, "请选择地区");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strErr, null, null);
            return;
        }
        string usrname = edUserName.value;
        if (usrname == string.Empty || usrname.Length == 0)
        {
            string strErr = StringUtility.Localize(20000163, "请输入账号！");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strErr, null, null);
            return;
        }
        // UserID is stored before the password is checked, so it is set even when the password is
        // missing.
        UserID = usrname;
        string userpass = edPassword.value;
        if (userpass == string.Empty || userpass.Length == 0)
        {
            string strErr = StringUtility.Localize(20000164, "请输入密码！");
            UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), strErr, null, null);
            return;
        }
        //保存的是密码的MD5（32位），未改动时原样使用；旧版本存的明文仍按密码处理
        UserPassWord = userpass == PlayerPrefs.GetString("SYUserPassword") && userpass.Length == 32 ? userpass : Utilities.MD5Str(userpass).ToLower();
        UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);
        bLogin = true;
        // Login continues in OnCheckUpdateCallBack once the resource check reports back.
        Assets.Code.AutoUpdateRes.AssetUpdate.CheckResUpdate(OnCheckUpdateCallBack);
        //登录超时的时候重置当前登录状态 可以再次进行登录
        Invoke("ReSetCanLogin", 0.5f);
    }
    public void ReSetCanLogin()
    {
        bLogin = false;
    }

    public void OnClickRegister()
    {
        // Opens the same form as OnClickForgetPass. InitUi(false) selects registration, and
        // InitUi(true) selects password recovery.
        UIRegister uiRegister = UIFormManager.OpenForm<UIRegister>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null);
        if (uiRegister != null)
        {
            uiRegister.InitUi(false);
        }
    }

    public void OnSelectionChange()
    {
        // Linear search by caption. When nothing matches, the endpoint and label stay as they
        // were.
        foreach (SAddress add in ltSData)
        {
            if (add.Caption == ltServer.value)
            {
                lbCurChoose.text = ltServer.value;
                sIP = add.IP;
                sPort = add.Port;
                break;
            }
        }
    }

    /// <summary>
    /// Static, so the account and hash are shared by every instance and outlive this form.
    /// </summary>
    static public string UserID;
    //密码的MD5，即登录时发给SDK的mima，也是保存的值
    static public string UserPassWord;

    /// <summary>
    /// Takes the password as given, without hashing, and skips the resource check that OnClickLogin
    /// performs. It does nothing when no area is chosen.
    /// </summary>
    void DoingLogin(string username, string userpass)
    {
        if (iCurChooseCountry==-1)
        {
            return;
        }
        UserID = username;
        UserPassWord = userpass;
        UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);

        ZSDK.Instance.ZSDKStartLogin(Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode);
    }

    public void OnClickForgetPass()
    {
        UIRegister uiRegister = UIFormManager.OpenForm<UIRegister>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null);
        if (uiRegister != null)
        {
            uiRegister.InitUi(true);
        }
    }

    #region VisLogin

    /// <summary>
    /// Unlike OnClickLogin, this has no area check and no bLogin guard. The saved guest ID is used
    /// once the resource check returns.
    /// </summary>
    public void OnClickGuest()
    {
        UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);
        Assets.Code.AutoUpdateRes.AssetUpdate.CheckResUpdate(OnCheckUpdateCallBackAndViLogin);
    }
    #endregion

    /// <summary>
    /// fVal runs from 0 to 1. The percentage is truncated, so 0.456 shows "45%".
    /// </summary>
    public void SetProgress(float fVal)
    {
        if (spLoading)
        {
            spLoading.fillAmount = fVal;
        }
        if (lbLoading)
        {
            lbLoading.text = (int)(fVal * 100) + "%";
        }
    }

    /// <summary>
    /// Shows the loading panel, resetting the bar and text to zero.
    /// </summary>
    public void ShowLoading()
    {
        if (goLoading)
        {
            goLoading.SetActive(true);
        }
        if (lbLoading)
        {
            lbLoading.text = "0%";
        }
        if (spLoading)
        {
            spLoading.fillAmount = 0;
        }
    }

    /// <summary>
    /// Replaces the percentage text until the next SetProgress call.
    /// </summary>
    public void SetShowTitle(string strMsg)
    {
        if (lbLoading)
        {
            lbLoading.text = strMsg;
        }
    }

    public void OnClickChooseArea()
    {
        if (lstAllCityName == null || lstAllCityName.Count == 0)
        {
            lstAllCityName = Singleton<ConfCountrycode>.Instance.GetAllAreaName();
        }
        // The chooser calls OnChooseAreaBack on this object by name, with iCurChooseCountry
        // preselected.
        UIPopupListUnity.ShowUI(lstAllCityName, iCurChooseCountry, this.gameObject, "OnChooseAreaBack", StringUtility.Localize(10000174, "请选择国家或地区"));
    }

    /// <summary>
    /// Acts only on a new index. The index is looked up with GetCfgItemByAreaName here, whereas
    /// _OnShow and BeginGame use GetCfgItemByIDX. If no entry is found, the index is still updated
    /// but neither saved nor shown.
    /// </summary>
    public void OnChooseAreaBack(int iChoose)
    {
        if (iCurChooseCountry != iChoose)
        {
            iCurChooseCountry = iChoose;
            CfgDef.CFG_Countrycode cfgCode = Singleton<ConfCountrycode>.Instance.GetCfgItemByAreaName(iCurChooseCountry);
            if (cfgCode != null)
            {
                lbArea.text = cfgCode.m_strName + " +" + cfgCode.m_strCode;
                Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode = cfgCode.m_strCode;
                PlayerPrefs.SetInt("SY_LastChooseCCode", iCurChooseCountry);
            }
        }
    }

    public void OnClickChooseLanguage()
    {
        if (lstAllLanguageName == null || lstAllLanguageName.Count == 0)
        {
            lstAllLanguageName = Singleton<ConfLanguage>.Instance.GetAllLanguageName();
        }
        // The chooser calls OnChooseLanguageBack by name, with iCurChooseLanguage preselected.
        UILanguageList.ShowUI(lstAllLanguageName, iCurChooseLanguage, this.gameObject, "OnChooseLanguageBack", StringUtility.Localize(10000175, "请选择语言"));
    }

    public void OnChooseLanguageBack(int iChoose)
    {
        // Nothing happens unless both the list index and the resulting language ID differ from
        // their current values.
        if (iCurChooseLanguage != iChoose)
        {
            iCurChooseLanguage = iChoose;
            CfgDef.CFG_Language cfgLanguage = Singleton<ConfLanguage>.Instance.GetCfgItemByIDX(iCurChooseLanguage);
            if (cfgLanguage != null)
            {
                if (LoginMgr.LanguageID != cfgLanguage.m_idx)
                {
                    LoginMgr.LanguageID = cfgLanguage.m_idx;
                    PlayerPrefs.SetInt("SY_LastChooseLanguage", cfgLanguage.m_idx);
                    // Reloads the language-dependent config tables before any form reads localized
                    // text.
                    ConfigMgr.UpdateLanguage();
                    //刷新语言资源使用
                    Singleton<BaseDataMgr>.Instance.LanguageChange();//基础数据管理器：语言改变刷新
                    Singleton<ConfStore>.Instance.LanguageChange();
                    Singleton<ConfCharge>.Instance.LanguageChange();
                    Singleton<ConfCity>.Instance.LanguageChange();
                    Singleton<ConfResCode>.Instance.LanguageChange();
                    Singleton<ConfCareer>.Instance.LanguageChange();
                    Singleton<ConfCountrycode>.Instance.LanguageChange();
                    // All forms are hidden and the login form is reopened, so every label is
                    // localized again in the new language.
                    Singleton<UIFormManager>.Instance.HideAllForms();
                    UIFormManager.OpenForm<UILogin>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null);
                }
            }
        }
    }

	/// <summary>
	/// 正常的检查
	/// </summary>
	/// <param name="bUpdate"></param>
	public void OnCheckUpdateCallBack(bool bUpdate)
    {
        // With no update, the SDK login starts using the stored area code and the wait block stays
        // up. With an update, an exit prompt is sent to OnConfirmExit on the UIRoot object.
        if (!bUpdate)
        {
            ZSDK.Instance.ZSDKStartLogin(Singleton<GameSystem>.Instance.mClient.mLoginMgr.strAreaCode);
        }
        else
        {
            UIWaitBlock.HideUI();
            UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
            if (uiRoot != null)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000001, "提示"), StringUtility.Localize(20000321, "游戏有更新，请完全结束进程后重新启动。谢谢！"), uiRoot.gameObject, "OnConfirmExit", null);
            }
        }
    }	

	/// <summary>
	/// 检查过后的游客登录
	/// </summary>
	/// <param name="bUpdate"></param>
	public void OnCheckUpdateCallBackAndViLogin(bool bUpdate)
    {
        // Same as OnCheckUpdateCallBack, except that the no-update branch starts a guest login
        // with the saved SYGAMEUserID.
        if (!bUpdate)
        {
            string userId = PlayerPrefs.GetString("SYGAMEUserID", string.Empty);
            ZSDK.Instance.ZSDKStartVisLogin(userId);
        }
        else
        {
            UIWaitBlock.HideUI();
            UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
            if (uiRoot != null)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000001, "提示"), StringUtility.Localize(20000321, "游戏有更新，请完全结束进程后重新启动。谢谢！"), uiRoot.gameObject, "OnConfirmExit", null);
            }
        }
    }

    #region FaceBook login
    public void OnClickFacebook()
    {
        UIWaitBlock.ShowUI(StringUtility.Localize(20000011, "连接服务器..."), 60.0f, false, false, true);
        Assets.Code.AutoUpdateRes.AssetUpdate.CheckResUpdate(OnCheckUpdateCallBackAndFacebookLogin);
    }

    /// <summary>
    /// 检查过后的facebook登录
    /// </summary>
    /// <param name="bUpdate"></param>
    public void OnCheckUpdateCallBackAndFacebookLogin(bool bUpdate)
    {
        // The wait block is hidden before either branch, unlike in the other two callbacks.
        UIWaitBlock.HideUI();
        if (!bUpdate)
        {
            ZSDK.Instance.ZSDKStartFacebookLogin();
        }        
        else
        {
            UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
            if (uiRoot != null)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000001, "提示"), StringUtility.Localize(20000321, "游戏有更新，请完全结束进程后重新启动。谢谢！"), uiRoot.gameObject, "OnConfirmExit", null);
            }
        }
    }
    #endregion
}
