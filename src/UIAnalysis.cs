/*
 * Fills a player statistics panel from a GameProtocol.RoleInfo. It animates the VPIP and win-rate
 * readouts, lists career milestones, opens a play-style form and shares a screenshot of the panel.
 * SetAnalysisData copies the role's name, id, icon, exploits, city and sex into backup fields. The
 * career view, base-info view and style form read those fields later, so SetAnalysisData must run
 * before those clicks. The form registers with FriendMgr while shown and deregisters on hide or
 * back. ESC in the Windows editor and a UISystem gesture flag both route through OnBack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//角色详细信息界面
public class UIAnalysis : UIForm, FriendMgr.Listener
{
    //头像头像
    public UIPortraitComponent Portrait;

    //角色名字
    public UILabel lbCreater;

    //角色ID
    public UILabel lbID;

    //德州局数
    public UILabel lbTG;

    //德州手数
    public UILabel lbTH;

    //入池率
    public UILabel lbVPIP;

    //胜率
    public UILabel lbWR;
    public UISprite spWR;


    //轮数/天
    public GameObject goHandsPerDay;

    //每天手数
    public UILabel lbHpD;

    //摊牌胜局
    public UILabel lbWG;

    //Rank100手均收益
    public UILabel lbR100;

    //总下注
    public UILabel lbTB;

    //手均下注
    public UILabel lbAB;

    //总收益
    public UILabel lbTR;

    //手均收益
    public UILabel lbAR;

    //翻牌前入池
    public UILabel lbPFR;

    //激进系数
    public UILabel lbAF;

    //3-Bet
    public UILabel lb3Bet;

    //Ctbet
    public UILabel lbCBet;

    public UIGrid tbVip;

    //玩家角色本人数据才显示
    public GameObject goSelfDate;

    #region 打牌小贴士

    public GameObject uiCareerItem;

    public GameObject NoneInfo;

    public UIGrid tbItem;

    public GameObject goDetail;

    public GameObject goCareer;

    public UILabel lbCareer;

    public UISprite spCareer;

    public UILabel lbCheck;

    /// <summary>
    /// Label colours for the milestone list: grey for later rows, blue for completed rows and for
    /// the progress percentage.
    /// </summary>
    private Color cDoing = new Color(129f / 255f, 131f / 255f, 137f / 255f);
    private Color cComplete = new Color(83f / 255f, 191f / 255f, 226f / 255f);

    /// <summary>
    /// Only ClearData sets this; SetAnalysisData calls ClearData only while it is still false, so
    /// later calls keep what is already shown.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// OnShowCareer sets this after building the list and ClearData resets it, so repeated check
    /// clicks do not rebuild the list.
    /// </summary>
    private bool isShowCarrer = false;

    #endregion

    #region 截屏分享
    public GameObject goShowSreenShot;
    public UISprite spBG;
    public GameObject goBackBtn;

    /// <summary>
    /// Clone of goShowSreenShot made for one capture. It is destroyed on show, before a new share
    /// and in the capture callback.
    /// </summary>
    public GameObject goTemp;

    #endregion

    #region 保存备份数据
    /// <summary>
    /// Backup of the last role passed to SetAnalysisData. ShowBaseInfo, OnShowCareer and
    /// OnClickAnalysisStyle read these instead of the labels.
    /// </summary>
    string m_name;
    int m_id;
    int m_icon;
    GameProtocol.RoleExploits m_roleinfo;
    int iCity;
    bool isMan;
    string strCarrerName;
    #endregion

    #region 规则
    public UIPortraitComponent PortraitTwo;
    public UILabel lbCarrerTips;
    public UISprite spCarrerTips;
    public UILabel lbRoleName;
    public UISprite spSex;
    public UILabel lbRoleID;
    public UILabel lbCity;
    #endregion

    /// <summary>
    /// Hides the share background and destroys any leftover capture clone, so a reopened form
    /// starts without screenshot state.
    /// </summary>
    protected override void _OnShow()
    {
        Singleton<FriendMgr>.Instance.AddListener(this);
        if (spBG != null)
        {
            spBG.gameObject.SetActive(false);
        }
        if (goTemp != null)
        {
            GameObject.Destroy(goTemp);
        }
        base._OnShow();
    }

    protected override void _OnHide()
    {
        Singleton<FriendMgr>.Instance.RemoveListener(this);
        base._OnHide();
    }

    /// <summary>
    /// This FriendMgr listener callback has no body, so a remark change does not update the name
    /// already shown.
    /// </summary>
    public void ChanagePlayerRemark(int iPlayerID, string strRemark, CfgDef.RemarkTagType reTag = CfgDef.RemarkTagType.NONE)
    {
    }

    public void OnShowOtherRoleInfo(GameProtocol.RoleInfo mrole)
    {
        SetAnalysisData(mrole);
    }

    /// <summary>
    /// Length of the count-up animations in seconds. Together with Application.targetFrameRate it
    /// sets the step added each frame.
    /// </summary>
    float AnimTime = 1f;

    /// <summary>
    /// Milestone rows cloned by OnShowCareer. They are destroyed and the list cleared at the start
    /// of each rebuild.
    /// </summary>
    List<GameObject> lstGo = new List<GameObject>();

    /// <summary>
    /// Shows the detail panel, hides the career panel, badge and check label, and resets the stat
    /// labels to empty or "-". It also clears isShowCarrer so the career list can be built again.
    /// </summary>
    public void ClearData()
    {
        if (goDetail)
        {
            goDetail.SetActive(true);
        }
        if (goCareer)
        {
            goCareer.SetActive(false);
        }
        if (lbCheck)
        {
            lbCheck.gameObject.SetActive(false);
        }
        if (lbCareer)
        {
            lbCareer.text = string.Empty;
        }
        if (spCareer)
        {
            spCareer.gameObject.SetActive(false);
        }

        lbCreater.text = string.Empty;
        lbID.text = string.Empty;
        lbTG.text = "-";
        lbTH.text = "-";
        lbVPIP.text = "-";
        lbWR.text = "-";
        if (goHandsPerDay)
        {
            goHandsPerDay.SetActive(false);
        }
        lbHpD.text = string.Empty;
        lbWG.text = "-";
        lbR100.text = "-";
        lbTB.text = "-";
        lbAB.text = "-";
        lbAR.text = "-";
        lbTR.text = "-";
        lbPFR.text = "-";
        lbAF.text = "-";
        lb3Bet.text = "-";
        lbCBet.text = "-";

        isInit = true;
        isShowCarrer = false;
    }

    /// <summary>
    /// Positive values give red, negative give green and zero gives grey; for example tr = -50
    /// gives green.
    /// </summary>
    public static Color GetScoreNumDisplayColor(int n)
    {
        if (n > 0) return new Color(230f / 255f, 81f / 255, 81f / 255);
        if (n < 0) return new Color(88f / 255f, 214f / 255f, 141f / 255f);
        return Color.grey;
    }

    public void SetAnalysisData(GameProtocol.RoleInfo mrole)
    {
        if (!isInit)
        {
            ClearData();
        }

        string strName = mrole.rolebaseinfo.name;
        // A remark name replaces the profile name only for other players, and only when FriendMgr
        // returns a non-null remark.
        if (mrole.roleid != AvatarUtility.GetPlayerID())
        {
            string strPlayerRemarkName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(mrole.roleid);
            if (strPlayerRemarkName != null)
            {
                strName = strPlayerRemarkName;
            }
        }

        int id = mrole.roleid;
        int icon = mrole.rolebaseinfo.icon;
        GameProtocol.RoleExploits exploit = mrole.roleexploits;
        m_name = strName;
        m_id = id;
        m_icon = icon;
        m_roleinfo = exploit;
        iCity = mrole.rolebaseinfo.city;
        isMan = mrole.rolebaseinfo.sex;

        lbCreater.text = strName;
        lbID.text = "ID:" + id;
        if (Portrait)
        {
            Portrait.SetPortrait(icon, true);
        }

        // Without exploits only the name, ID and portrait change. Every stat label keeps its
        // earlier text, and the backup m_roleinfo stays null.
        if (exploit == null) return;
        lbTG.text = exploit.tg.ToString();
        lbTH.text = exploit.th.ToString();
        
        //打牌小贴士
        lbCareer.text = strCarrerName = Singleton<ConfCareer>.Instance.GetCarreName(exploit.th);

        // The badge is sized to the career label's width plus 8.
        spCareer.width = lbCareer.width + 8;
        if (!lbCareer.gameObject.activeInHierarchy)
        {
            lbCareer.gameObject.SetActive(true);
        }
        if (!spCareer.gameObject.activeInHierarchy)
        {
            spCareer.gameObject.SetActive(true);
        }

        // Puts the check label to the right of the badge: badge x plus badge width plus half the
        // check label's width.
        lbCheck.transform.localPosition = new Vector3(spCareer.transform.localPosition.x + spCareer.width + lbCheck.width / 2, lbCheck.transform.localPosition.y, lbCheck.transform.localPosition.z);
        if (!lbCheck.gameObject.activeInHierarchy)
        {
            lbCheck.gameObject.SetActive(true);
        }

        if (exploit.th > 0)
        {
            // Integer percentage, so vph = 30 and th = 120 gives 25. With th = 0 the label keeps
            // "-".
            int vpip = exploit.vph * 100 / exploit.th;
            StartCoroutine("lbVPLogic", vpip);
        }
        //胜率
        if (exploit.vph > 0)
        {
            // Fraction between wh and vph; for example wh = 12 and vph = 30 gives 0.4, which the
            // coroutine shows as 40%.
            float wrPercent = (float)(exploit.wh) / (float)(exploit.vph);
            StartCoroutine("spWRRotationLogic", wrPercent);
        }
        else
        {
            // With no vph the ring is drawn full, and lbWR keeps its earlier text.
            spWR.fillAmount = 1f;
        }
        // Hands per day are shown only for the local player's own role.
        if (id == Singleton<PlayerMain>.Instance.MainRole.roleid)
        {
            if (exploit.th > 0)
            {
                //每天手数
                System.DateTime createTime = Singleton<ServerTime>.Instance.GetDateTimeByTime32(AvatarUtility.GetPlayerCreateTime());
                System.DateTime curTime = Singleton<ServerTime>.Instance.GetDateTimeByTime32(Singleton<ServerTime>.Instance.CurServerTime);
                System.TimeSpan span = curTime - createTime;
                // Adding 1 counts the creation day itself and keeps the divisor above zero; a span
                // of 2.5 days gives 3, so th = 300 shows 100.
                int Temp_Day_Num = (int)span.TotalDays + 1;
                if (Temp_Day_Num > 0)
                {
                    lbHpD.text = (exploit.th / Temp_Day_Num).ToString();
                    if (goHandsPerDay)
                    {
                        goHandsPerDay.SetActive(true);
                    }
                }
            }
        }

        if (id == Singleton<PlayerMain>.Instance.MainRole.roleid)
        {
            goSelfDate.SetActive(true);
        }
        else
        {
            goSelfDate.SetActive(false);
        }

        // Re-lays out the grid after goSelfDate may have been toggled.
        tbVip.Reposition();

        int playerVip = AvatarUtility.GetPlayerVip();
        // GetPlayerVip takes no role, so this gate uses the local player's value, not mrole's. At
        // or below 201, every stat below keeps its "-" placeholder.
        if (playerVip > 201)
        {
            lbWG.text = exploit.wg.ToString();
            if (exploit.th >= 100)
            {
                // Integer result of tr*100/th, shown only from 100 hands on: tr = -450 and th =
                // 300 gives -150. Only positive totals get a "+".
                lbR100.text = (exploit.tr > 0 ? "+" : string.Empty) + (exploit.tr * 100 / exploit.th).ToString();
                lbR100.color = GetScoreNumDisplayColor(exploit.tr);
            }
            lbTB.text = exploit.tb.ToString();
            if (id == Singleton<PlayerMain>.Instance.MainRole.roleid)
            {
                if (exploit.tg > 0)
                    lbAB.text = (exploit.tb / exploit.tg).ToString();
            }
            lbTR.text = (exploit.tr > 0 ? "+" : string.Empty) + exploit.tr.ToString();
            lbTR.color = GetScoreNumDisplayColor(exploit.tr);
            if (exploit.tg > 0)
            {
                // Integer division truncates toward zero, so tr = 5 and tg = 10 shows "0" in grey
                // with no plus sign.
                lbAR.text = (exploit.tr / exploit.tg > 0 ? "+" : string.Empty) + (exploit.tr / exploit.tg).ToString();
                lbAR.color = GetScoreNumDisplayColor(exploit.tr / exploit.tg);
            }

            if (exploit.th > 0)
            {
                // UIAnalysisStyle classifies the pbh percentage together with the vph percentage
                // to pick the colour; only the pbh percentage is shown.
                int Temp_IP = exploit.vph * 100 / exploit.th;
                int Temp_PR = exploit.pbh * 100 / exploit.th;
                lbPFR.text = string.Format("{0}%", Temp_PR);
                lbPFR.color = UIAnalysisStyle.ePFRColor[(int)UIAnalysisStyle.AnalysisPFR(Temp_PR, Temp_IP)];
            }

            if (exploit.cn > 0)
            {
                // (bn + rn) / cn shown to one decimal: bn = 10, rn = 5 and cn = 10 gives "1.5".
                // With cn = 0 the label keeps "-".
                float Temp_AF = (float)(exploit.bn + exploit.rn) / (float)exploit.cn;
                lbAF.text = string.Format("{0:f1}", Temp_AF);
                lbAF.color = UIAnalysisStyle.eAFColor[(int)UIAnalysisStyle.AnalysisAF(Temp_AF)];
            }


            if (exploit.nth == 0)
            {
                lb3Bet.text = "-";
            }
            else
            {
                // prbh as a percentage of nth, kept to one decimal by the helper. Zero or below is
                // shown as "-" with the colour unchanged.
                float Temp_3BET = AvatarUtility.GetFloatKeepOneDecimals((exploit.prbh * 100.0f) / exploit.nth);
                if (Temp_3BET <= 0)
                {
                    lb3Bet.text = "-";
                }
                else
                {
                    lb3Bet.text = Temp_3BET.ToString() + "%";
                    lb3Bet.color = UIAnalysisStyle.ThreeBetColor[UIAnalysisStyle.Analysis3Bet(Temp_3BET)];
                }
            }

            if (exploit.pfbh == 0)
            {
                lbCBet.text = "-";
            }
            else
            {
                // Same pattern as 3-Bet: fcbh as a percentage of pfbh, where zero or below shows
                // "-".
                float Temp_CBET = AvatarUtility.GetFloatKeepOneDecimals((exploit.fcbh * 100.0f) / exploit.pfbh);
                if (Temp_CBET <= 0)
                {
                    lbCBet.text = "-";
                }
                else
                {
                    lbCBet.text = Temp_CBET.ToString() + "%";
                    lbCBet.color = UIAnalysisStyle.CBetColor[UIAnalysisStyle.AnalysisCBet(Temp_CBET)];
                }
            }
        }
    }

    /// <summary>
    /// Counts lbVPIP up from 0 to vpip, one step per frame. At 60 fps and AnimTime 1, vpip 30 moves
    /// 0.5 per frame over 60 frames. A vpip of 0, or Unity's default targetFrameRate of -1, makes
    /// speed non-positive, so the final value is written at once.
    /// </summary>
    private IEnumerator lbVPLogic(int vpip)
    {
        float endV = 0f;
        float speed = (float)vpip / (AnimTime * Application.targetFrameRate);
        if (speed <= 0)
        {
            lbVPIP.text = string.Format("{0}%", vpip);
            yield break;
        }
        while (endV < vpip)
        {
            // Clamps the last step so the loop ends exactly on vpip instead of overshooting.
            if (endV + speed >= vpip)
            {
                endV = vpip;
            }
            else
            {
                endV += speed;
            }
            lbVPIP.text = string.Format("{0}%", (int)endV);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Counts the win rate up and maps it onto the ring's fill. The fill runs from 0.08 at 0% to
    /// 0.92 at 100%, so 0.5 gives 0.5. The ring is rotated only in the animated branch; the
    /// immediate branch sets fill and text without rotating.
    /// </summary>
    private IEnumerator spWRRotationLogic(float winRate)
    {
        float endV = 0f;
        float speed = winRate / (AnimTime * Application.targetFrameRate);
        float fill = 0;
        float z = 0;
        if (speed <= 0)
        {
            fill = 0.08f + winRate * 0.84f;
            lbWR.text = string.Format("{0:f0}%", winRate * 100);
            spWR.fillAmount = fill;
            yield break;
        }
        while (endV < winRate)
        {
            if (endV + speed >= winRate)
            {
                endV = winRate;
            }
            else
            {
                endV += speed;
            }
            fill = 0.08f + endV * 0.84f;
            lbWR.text = string.Format("{0:f0}%", endV * 100);
            spWR.fillAmount = fill;
            // For fill 0.5: 100 - 50 - 13 + 3 = 40, times 3.6 is 144, and 180 - 144 = 36, so z =
            // -36.
            z = -(180f - ((100 - fill * 100 - 13 + 0.06f * fill * 100) * 3.6f));
            spWR.gameObject.transform.localRotation = Quaternion.Euler(spWR.gameObject.transform.localRotation.x, spWR.gameObject.transform.localRotation.y, z);
            yield return new WaitForEndOfFrame();
        }
    }

    #region 打牌小贴士

    /// <summary>
    /// Builds the career view only once, until ClearData resets isShowCarrer.
    /// </summary>
    public void OnClickCheckCareer()
    {
        if (!isShowCarrer)
        {
            OnShowCareer();
            ShowBaseInfo();
        }
    }

    /// <summary>
    /// Fills the career panel header from the backup fields, not from the detail labels.
    /// </summary>
    private void ShowBaseInfo()
    {

        if (PortraitTwo)
        {
            PortraitTwo.SetPortrait(m_icon, true);
        }

        lbRoleName.text = m_name;
        lbRoleID.text = "ID:" + m_id.ToString();
        lbCarrerTips.text = strCarrerName;
        spCarrerTips.width = lbCarrerTips.width + 8;
        lbCity.text = Singleton<ConfCity>.Instance.GetCityName(iCity);

        // The sex icon is hidden when TagDef.isLimit is true and isTestInLimit is false.
        if (TagDef.isLimit && !TagDef.isTestInLimit)
        {
            spSex.gameObject.SetActive(false);
        }
        else
        {
            spSex.gameObject.SetActive(true);
            if (isMan)
            {
                spSex.spriteName = "male";
            }
            else
            {
                spSex.spriteName = "female";
            }
            float width = lbRoleName.width;
            // Places the icon right of the name: name x plus half the name width plus the icon
            // width.
            spSex.transform.localPosition = new Vector3(lbRoleName.transform.localPosition.x + width / 2 + spSex.width, spSex.transform.localPosition.y, spSex.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Rebuilds the milestone list from the ConfCareer rows in order. Rows whose hands are at or
    /// below th are marked complete. The first row above th shows progress, and the loop stops
    /// there, so later rows are not created.
    /// </summary>
    private void OnShowCareer()
    {
        //打开详细信息界面
        if (goCareer)
        {
            goCareer.SetActive(true);
        }
        //默认card不可见
        if (uiCareerItem)
        {
            uiCareerItem.SetActive(false);
        }

        foreach (var temp in lstGo)
        {
            if (temp)
            {
                Destroy(temp);
            }
        }
        lstGo.Clear();

        // Hand count of the previous milestone. Progress toward the next one is measured from this
        // value.
        int lastHands = 0;

        var lstCarrer = Singleton<ConfCareer>.Instance.GetCareerConf();
        if (lstCarrer == null) return;

        bool finded = false;

        for (int i = 0; i < lstCarrer.Count; i++)
        {
            var conf = lstCarrer[i];
            if (conf == null)
            {
                continue;
            }
            //基于card的复制创建相对应的物体
            GameObject tempItem = GameObject.Instantiate(uiCareerItem);
            // Prefixes a zero-padded index such as "0003" so the clone names sort in config order.
            tempItem.name = string.Format("{0:D4}", i) + tempItem.name;
            tempItem.transform.parent = tbItem.transform;
            tempItem.transform.localPosition = Vector3.zero;
            tempItem.transform.localRotation = Quaternion.identity;
            tempItem.transform.localScale = Vector3.one;
            tempItem.SetActive(true);
            //找到物体的脚本UIAnalysisCareer_Item
            UIAnalysisCareer_Item tempScript = tempItem.GetComponent<UIAnalysisCareer_Item>();
            //物体赋值
            tempScript.lbTitle.text = conf.m_title;
            tempScript.lbHands.text = conf.m_desc;
            tempScript.lbGold.text = conf.m_gold.ToString();
            tempScript.lbDiamond.text = conf.m_diamond.ToString();
            if (m_roleinfo.th >= conf.m_hands)
            {
                //已达成
                tempScript.goDoing.SetActive(false);
                tempScript.lbState.gameObject.SetActive(true);
                tempScript.lbState.text = StringUtility.Localize(40010055, "已达成!");
                tempScript.lbState.color = cComplete;
                tempScript.goTips.SetActive(false);
                lstGo.Add(tempItem);
            }
            else
            {
                if (!finded)
                {
                    //进行中
                    tempScript.goDoing.SetActive(true);
                    tempScript.lbState.gameObject.SetActive(false);
                    // With lastHands = 100, m_hands = 500 and th = 200, this gives 0.25, shown as
                    // 25%.
                    float percent = ((float)m_roleinfo.th - (float)lastHands) / ((float)conf.m_hands - (float)lastHands);
                    tempScript.lbDoing.text = string.Format("{0:F0}", percent * 100) + "%";
                    tempScript.lbDoing.color = cComplete;
                    tempScript.spDoing.fillAmount = percent;
                    tempScript.goTips.SetActive(true);
                    finded = true;
                    lstGo.Add(tempItem);
                    break;
                }
                else
                {
                    //进行中
                    tempScript.goDoing.SetActive(false);
                    tempScript.lbState.gameObject.SetActive(true);
                    tempScript.lbState.text = StringUtility.Localize(40010056, "进行中!");
                    tempScript.lbState.color = cDoing;
                    tempScript.goTips.SetActive(false);
                    lstGo.Add(tempItem);
                }
            }

            // Null config rows are skipped before this line, so lastHands keeps the last non-null
            // row's hands.
            lastHands = conf.m_hands;
        }

        GameObject.Find("GameFramework").GetComponent<UIAnim>().UpdateNoneObj(lstGo.Count, tbItem, NoneInfo, 0);

        tbItem.Reposition();

        // Set only after a full build; an early return on a null config leaves it false.
        isShowCarrer = true;
    }

    #endregion

    #region 玩家风格

    /// <summary>
    /// Opens the style form, clears it, then passes the backup fields, so it shows the role last
    /// given to SetAnalysisData.
    /// </summary>
    public void OnClickAnalysisStyle()
    {
        UIAnalysisStyle analysisStyle = UIFormManager.OpenForm<UIAnalysisStyle>(UILayerType.LATER_UP, ShowHideDirection.right_in, ShowHideDirection.none);
        if (analysisStyle != null)
        {
            analysisStyle.ClearData();
            analysisStyle.SetAnalysisStyleData(m_name, m_id, m_icon, m_roleinfo);
        }
    }

    #endregion

    //默认的返回操作
    void Update()
    {
        //PC端按下ESC加上返回
        if (Application.platform == RuntimePlatform.WindowsEditor)    //判断是否在PC上
        {
            // ESC goes back only in the Windows editor, and only when the share window is not
            // open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!UIShare.IsOpened())
                {
                    OnBack();
                }
            }
        }
        // UISystem is looked up every frame.
        UISystem uiSystem = GameObject.FindObjectOfType<UISystem>();
        //手机端滑动加上返回
        if (uiSystem)
        {
            if (uiSystem.isGesture)
            {
                // The gesture flag is cleared before OnBack so that one gesture triggers only one
                // back.
                uiSystem.isGesture = false;
                OnBack();
            }
        }
    }

    //AddListener点击的默认的返回
    public override void OnBack()
    {
        // When goCareer's local x is below 600, the back button's OnClick is triggered instead of
        // closing the form. Otherwise the form closes to the right, is marked for destroy and
        // drops its FriendMgr listener if still registered.
        if (goCareer.transform.localPosition.x < 600)
        {
            if (goBackBtn)
            {
                goBackBtn.SendMessage("OnClick");
            }
        }
        else
        {
            mDirection = ShowHideDirection.right_out;
            this.isDestroy = true;
            OnClose();
            if (Singleton<FriendMgr>.Instance.IsHaveListener(this))
            {
                Singleton<FriendMgr>.Instance.RemoveListener(this);
            }
        }
    }

    /// <summary>
    /// Clones the screenshot root under the same parent. It turns off clipping and re-centres the
    /// panel so the whole content renders, then deactivates the clone and hands it to
    /// ScreenShotUtility. spBG stays visible until GetBytesCallBack hides it.
    /// </summary>
    public void OnClickShare()
    {
        if (spBG != null)
        {
            spBG.gameObject.SetActive(true);
        }
        if (goTemp != null)
        {
            GameObject.Destroy(goTemp);
        }
        goTemp = GameObject.Instantiate(goShowSreenShot);
        goTemp.transform.parent = goShowSreenShot.transform.parent.transform;
        goTemp.transform.localScale = Vector3.one;
        goTemp.transform.localRotation = Quaternion.identity;

        UIPanel panel = goTemp.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            panel.clipping = UIDrawCall.Clipping.None;
            panel.transform.localPosition = Vector3.zero;
        }

        goTemp.SetActive(false);
        ScreenShotUtility.ScreenShotToBytes1(goTemp, GetBytesCallBack, 1110.0f, 120.0f, 320.0f * 2.0f);
    }

    /// <summary>
    /// Opens the share window with the captured image bytes, then hides the background and destroys
    /// the capture clone.
    /// </summary>
    public void GetBytesCallBack(byte[] btyes)
    {
        UIShare.OpenShareWnd(SHARE_TYPE.ST_PIC, StringUtility.Localize(50070020, "德友圈-数据分析"), string.Empty, "http://www.cardshare.example", btyes, "UIAnalysis");
        if (spBG)
        {
            spBG.gameObject.SetActive(false);
        }
        if (goTemp != null)
        {
            GameObject.Destroy(goTemp);
        }
    }
}
