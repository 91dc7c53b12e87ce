/*
 * Shows a saved hand-review file one hand at a time. InitUI reads the file into a list of review
 * records, each holding a header, community cards and one entry per player, then shows the last
 * record. UpDateUi redraws the title, pot text, collect toggle and one row per player for a given
 * record. The arrow and begin/end buttons only move mCurrentChosse and the slider;
 * OnStepValueChange maps the slider value back to a record and redraws it. The collect toggle
 * keeps its state in PlayerPrefs under a key built from the hand's IDs and reports each change to
 * a web server. OnClickShare captures the panel as a picture and passes it to UIShare.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class UIReviewDetail : UIForm
{
    /// <summary>
    /// Holds one entry per ///start block in the file, in file order. mCurrentChosse is a 1-based
    /// index into this list.
    /// </summary>
    private List<CfgDef.CFG_ReView> m_lstAllReView = new List<CfgDef.CFG_ReView>();
    /// <summary>
    /// NGUI colour prefixes, each closed by [-]. colorWin marks a positive insurance result,
    /// colorLoss marks a negative one and the jackpot, and colorPot marks the pot.
    /// </summary>
    private string colorWin   = "[ff5f5f]";
    private string colorLoss  = "[58d68d]";
    private string colorPot   = "[53bfe2]";

    public UIGrid grItems;
    public GameObject goPrefab;
    public UILabel lbTitle;
    public UILabel lbTotalBet;
    public GameObject NoneInfo;
    /// <summary>
    /// The rows built by the last UpDateUi, destroyed and rebuilt on every redraw. Its length
    /// includes hidden rows.
    /// </summary>
    public ReViewItem[] arItems = null;

    public UILabel lbCurrOrTotal;
    public UIButton btnLeft;
    public UIButton btnRight;
    public UIButton btnBegin;
    public UIButton btnEnd;
    public UISlider sdSteps;

    /// <summary>
    /// 1-based position of the shown record, from 1 to mTotal, where mTotal is the record count.
    /// </summary>
    private int mCurrentChosse;
    private int mTotal;

    public CommunityPockers mComPokerItem;
    public GameObject goShareItem;

    public UIToggle tgCollect;
    /// <summary>
    /// Collect state of the shown hand. UpDateUi sets it before writing tgCollect.value, so the
    /// toggle handler sees no change. The IDs below are copied from the shown record for the
    /// collect request.
    /// </summary>
    private bool bCollect = false;
    private long lGameID = -1;
    private int iTableID = -1;
    private int iHandNum = -1;
    private long lTime = -1;
    private bool bSng = false;
    private string strClubName = string.Empty;

    protected override void _OnShow()
    {
        base._OnShow();
    }

    // Use this for initialization
    void Start()
    {

    }

    protected override void _OnHide()
    {
        base._OnHide();
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the Escape key closes the form. A pending UISystem gesture flag also closes
        // it and is cleared first, so one gesture triggers only one close.
        if( Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) )
        {
            OnClose();
        }
        UISystem sys = UnityEngine.Object.FindObjectOfType<UISystem>();
        if (sys && sys.isGesture)
        {
            sys.isGesture = false;
            OnClose();
        }
    }

    public void InitUI(string strFileName)
    {
        string fname = strFileName;

        // 解析ReView
        if (!File.Exists(fname))
        {
            // A missing file closes the form without any message, unlike an empty file further
            // below.
            OnClose();
            return;
        }
        // Cleared so that a second InitUI does not append to records from an earlier file.
        m_lstAllReView.Clear();

        string strFile = File.ReadAllText(fname, Encoding.UTF8);
        StringReader sr = new StringReader(strFile);
        string strLine = string.Empty;
        // Counts lines inside a block: 1 is the header, 2 the community cards, and 3 and up one
        // player each. ///end resets it to 0, ///start raises it to 1, and every parsed line adds
        // one at the bottom of the loop.
        int iStatus = 0;
        // Lines outside a ///start … ///end block are skipped.
        bool bStart = false;

        while ((strLine = sr.ReadLine()) != null)
        {
            // The record is added before its lines are read, so every branch below fills the last
            // list entry.
            if (strLine == "///start")
            {
                CfgDef.CFG_ReView stReview = new CfgDef.CFG_ReView();
                m_lstAllReView.Add(stReview);
                bStart = true;
                iStatus++;
                continue;
            }
            else if (strLine == "///end")
            {
                iStatus = 0;
                bStart = false;
                continue;
            }
            else if (!bStart)
            {
                continue;
            }
            else if (iStatus == 1)
            {
                // 解析底池 保险 得奖玩家 大牌类型
                string[] list = strLine.Split('\t');
                // Header fields are tab separated and read in the order m_ServerTime, m_TotalBet,
                // m_Insurance, m_IsOmhaGame, then optionally m_JackPot, m_GameID, m_iTableID,
                // m_HandNum and the club name. Lines with 4, 5 or at least 9 fields are read; 6 to
                // 8 fields leave the record's defaults. int.Parse throws on a non-numeric field,
                // and nothing here catches it.
                if (list.Length == 4)
                {
                    m_lstAllReView[m_lstAllReView.Count - 1].m_ServerTime = int.Parse(list[0]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_TotalBet = int.Parse(list[1]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_Insurance = int.Parse(list[2]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_IsOmhaGame = int.Parse(list[3]);//14-9-21
                }
                else if (list.Length == 5)
                {
                    m_lstAllReView[m_lstAllReView.Count - 1].m_ServerTime = int.Parse(list[0]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_TotalBet = int.Parse(list[1]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_Insurance = int.Parse(list[2]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_IsOmhaGame = int.Parse(list[3]);//14-9-21
                    m_lstAllReView[m_lstAllReView.Count - 1].m_JackPot = int.Parse(list[4]);//14-7-23
                }
                else if (list.Length >= 9)
                {
                    m_lstAllReView[m_lstAllReView.Count - 1].m_ServerTime = int.Parse(list[0]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_TotalBet = int.Parse(list[1]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_Insurance = int.Parse(list[2]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_IsOmhaGame = int.Parse(list[3]);//14-9-21
                    m_lstAllReView[m_lstAllReView.Count - 1].m_JackPot = int.Parse(list[4]);//14-7-23
                    m_lstAllReView[m_lstAllReView.Count - 1].m_GameID = long.Parse(list[5]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_iTableID = int.Parse(list[6]);
                    m_lstAllReView[m_lstAllReView.Count - 1].m_HandNum = int.Parse(list[7]);
                    m_lstAllReView[m_lstAllReView.Count - 1].strClubName = list[8];
                }
            }
            else if (iStatus == 2)
            {
                // The first tab field is skipped and empty fields are dropped, so a\t12\t\t40
                // gives cards 12 and 40.
                m_lstAllReView[m_lstAllReView.Count - 1].m_CommunityPockers.Clear();
                // 解析公共牌
                string[] list = strLine.Split('\t');
                if (list.Length >= 1)
                {
                    for (int i = 1; i < list.Length; i++)
                    {
                        if (list[i] != string.Empty)
                            m_lstAllReView[m_lstAllReView.Count - 1].m_CommunityPockers.Add(int.Parse(list[i]));
                    }
                }
            }
            else
            {
                // A player line with fewer than 10 fields still adds an entry, holding default
                // values.
                CfgDef.CFG_ReRoleInfo stInfo = new CfgDef.CFG_ReRoleInfo();
                // 解析所有玩家信息
                string[] list = strLine.Split('\t');
                // The 10-field form is m_RoleName, m_CardType, m_WinNum, m_RoleId, m_Head,
                // m_isFold, m_isShowPoker, m_iBuyInsurance, m_iPayNum, then the cards. The
                // 11-field form inserts m_iDeuceSevenNum before the cards.
                if (list.Length == 10)//13 14-7-23  
                {
                    stInfo.m_RoleName = list[0];
                    stInfo.m_CardType = list[1];
                    stInfo.m_WinNum = int.Parse(list[2]);
                    stInfo.m_RoleId = int.Parse(list[3]);
                    stInfo.m_Head = int.Parse(list[4]);
                    stInfo.m_isFold = int.Parse(list[5]);
                    stInfo.m_isShowPoker = int.Parse(list[6]);
                    stInfo.m_iBuyInsurance = int.Parse(list[7]);//14-7-23
                    stInfo.m_iPayNum = int.Parse(list[8]);//14-7-23
                    string strList = list[9];
                    // Cards are separated by '&' and empty pieces are dropped, so 5&18& gives 5
                    // and 18.
                    string[] lst = strList.Split('&');
                    stInfo.m_lstCard.Clear();
                    for (int i = 0; i < lst.Length; i++)
                    {
                        if (lst[i] != string.Empty)
                            stInfo.m_lstCard.Add(int.Parse(lst[i]));
                    }
                }
                else if (list.Length >= 11)//13 14-7-23  
                {
                    stInfo.m_RoleName = list[0];
                    stInfo.m_CardType = list[1];
                    stInfo.m_WinNum = int.Parse(list[2]);
                    stInfo.m_RoleId = int.Parse(list[3]);
                    stInfo.m_Head = int.Parse(list[4]);
                    stInfo.m_isFold = int.Parse(list[5]);
                    stInfo.m_isShowPoker = int.Parse(list[6]);
                    stInfo.m_iBuyInsurance = int.Parse(list[7]);//14-7-23
                    stInfo.m_iPayNum = int.Parse(list[8]);//14-7-23
                    stInfo.m_iDeuceSevenNum = int.Parse(list[9]);//14-7-23
                    string strList = list[10];
                    string[] lst = strList.Split('&');
                    stInfo.m_lstCard.Clear();
                    for (int i = 0; i < lst.Length; i++)
                    {
                        if (lst[i] != string.Empty)
                            stInfo.m_lstCard.Add(int.Parse(lst[i]));
                    }
                }
                m_lstAllReView[m_lstAllReView.Count - 1].m_lstAllRoleInfo.Add(stInfo);
            }
            // Moves to the next line kind. The ///start and ///end branches skip this step through
            // continue.
            iStatus++;
        }
        sr.Close();
        sr.Dispose();
        sr = null;

        // 有信息显示
        if (m_lstAllReView.Count < 1)
        {
            // A file that is empty or has no blocks closes the form and shows an error message.
            OnClose();
            HUDInfo.ShowErrorMsg(StringUtility.Localize(20000210, "没有可查看的记录"));
            return;
        }
        mTotal = m_lstAllReView.Count;
        // Starts at the newest record, which is the last one in the file. numberOfSteps is set
        // afterwards to the record count.
        mCurrentChosse = mTotal;
        UpDateUi(m_lstAllReView[m_lstAllReView.Count-1]);
        UpdateStepsButton();
        sdSteps.numberOfSteps = mTotal;
    }

    private void UpDateUi(CfgDef.CFG_ReView minfo)
    {
        // Needs the grid and the template prefab; without either, nothing is redrawn.
        if (grItems == null || goPrefab == null || minfo == null)
            return;
        // The prefab is only a template and stays hidden; its clones are activated below.
        goPrefab.SetActive(false);

        if (lbTitle)
        {
            System.DateTime mDate = Singleton<ServerTime>.Instance.GetDateTimeByTime32(minfo.m_ServerTime);
            lbTitle.text = String.Format(StringUtility.Localize(20000055, "{0:D2}月{1:D2}日 {2:D2}:{3:D2}"),
                            mDate.Month, mDate.Day, mDate.Hour, mDate.Minute);
        }

        bCollect = false;
        bSng = false;
        if (tgCollect)
        {
            // A -1 game ID or hand number means the hand cannot be collected, so the toggle is
            // hidden. The stored IDs then keep the previous record's values.
            if (minfo.m_GameID != -1 && minfo.m_HandNum != -1)
            {
                lGameID = minfo.m_GameID;
                iHandNum = minfo.m_HandNum;
                lTime = minfo.m_ServerTime;
                strClubName = minfo.strClubName;
                tgCollect.gameObject.SetActive(true);
                // The key is gameID_hand, plus _table when a table ID is present, which also marks
                // the hand as a match; for example 123, 7 and 4 give 123_7_4. OnClickTgCollect
                // builds the same key, so both must change together.
                string strKey = lGameID + "_" + iHandNum;
                if (minfo.m_iTableID != -1)
                {
                    bSng = true;
                    iTableID = minfo.m_iTableID;
                    strKey = strKey + "_" + iTableID;
                }
                // Only a stored 1 counts as collected; a missing key reads as 0.
                int iResult = PlayerPrefs.GetInt(strKey, 0);
                if (iResult == 1)
                    bCollect = true;
                tgCollect.value = bCollect;
            }
            else
            {
                tgCollect.gameObject.SetActive(false);
            }
        }

        if (lbTotalBet)
        {
            lbTotalBet.text = colorPot + StringUtility.Localize(20000040, "底池") + ":" + StringUtility.ToCurrency(minfo.m_TotalBet) + "[-]";
            bool bInsurancePool = true;
            // A non-zero insurance result adds a second line with a sign and matching colour, so
            // -300 shows in colorLoss as "-" followed by the formatted 300.
            if (minfo.m_Insurance != 0)
            {
                string strIns = StringUtility.ToCurrency(Math.Abs(minfo.m_Insurance));
                lbTotalBet.text += "\n" + (minfo.m_Insurance > 0 ? colorWin : colorLoss)
                    + StringUtility.Localize(20000266, "保险池") + ":" + (minfo.m_Insurance > 0 ? "+" + strIns : "-" + strIns) + "[-]";
                bInsurancePool = false;
            }
            // The jackpot starts a new line when there is no insurance line. Otherwise it follows
            // a space on the insurance line.
            if (minfo.m_JackPot != 0)
            {
                if (bInsurancePool)
                    lbTotalBet.text += "\n";
                lbTotalBet.text += " " + colorLoss + StringUtility.Localize(20000313, "JackPot") + ":" + StringUtility.ToCurrency(minfo.m_JackPot) + "[-]";//"彩池"
            }
        }

        // Old rows are deactivated before Destroy because Destroy only takes effect at the end of
        // the frame, and they should stop showing at once.
        foreach (ReViewItem item in arItems)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
                GameObject.Destroy(item.gameObject);
            }
        }

        arItems = new ReViewItem[minfo.m_lstAllRoleInfo.Count];

        for (int i = 0; i < minfo.m_lstAllRoleInfo.Count; i++)
        {
            // Each row is a clone of the template, parented to the grid with its local transform
            // reset and named by a two-digit index such as ReItem00.
            GameObject go = GameObject.Instantiate(goPrefab);
            go.transform.parent = grItems.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.name = String.Format("ReItem{0:D2}", i);

            ReViewItem script = go.GetComponent<ReViewItem>();
            // A template without a ReViewItem component gets one added.
            if (script == null)
                script = go.AddComponent<ReViewItem>();
            CfgDef.CFG_ReRoleInfo stInfo = minfo.m_lstAllRoleInfo[i];
            // Players with fewer than two known cards get a hidden row, kept in arItems so it is
            // destroyed with the others. arItems.Length counts them.
            arItems[i] = script;
            if (stInfo.m_lstCard.Count < 2)
            {
                go.SetActive(false);
            }
            else
            {
                // m_IsOmhaGame == 1 is passed as a flag, and every row also gets the record's
                // community cards.
                script.SetReviewInfo(stInfo, minfo.m_IsOmhaGame == 1, minfo.m_CommunityPockers);//14-9-20
            }
        }

        RushComPokers(minfo.m_CommunityPockers);

        // Counts hidden rows too, since arItems.Length includes them. This needs an object named
        // GameFramework that carries a UIAnim.
        GameObject.Find("GameFramework").GetComponent<UIAnim>().UpdateNoneObj(arItems.Length, grItems, NoneInfo , 0);

        grItems.Reposition();

        UpdateStepsButton();
    }

    private void UpdateStepsButton()
    {
        if (lbCurrOrTotal)
        {
            lbCurrOrTotal.text = mCurrentChosse.ToString() + "/" + mTotal.ToString();
        }

        // Left and Begin are disabled at the first record, Right and End at the last; with a
        // single record all four are off.
        if (mCurrentChosse <= 1)
        {
            btnLeft.isEnabled = false;
            btnBegin.isEnabled = false;
        }
        else
        {
            btnLeft.isEnabled = true;
            btnBegin.isEnabled = true;
        }

        if (mCurrentChosse >= mTotal)
        {
            btnRight.isEnabled = false;
            btnEnd.isEnabled = false;
        }
        else
        {
            btnRight.isEnabled = true;
            btnEnd.isEnabled = true;
        }
    }

    public void OnStepValueChange()
    {
        float fValue = sdSteps.value;
        // Maps the slider's 0..1 range to records 1..mTotal. With mTotal 5, a value of 0.5 gives
        // (int)2.5 + 1 = 3, and 1.0 gives 6, clamped to 5.
        mCurrentChosse = (int)(mTotal * fValue) + 1;
        if (mCurrentChosse > mTotal) mCurrentChosse = mTotal;
        CfgDef.CFG_ReView stView = m_lstAllReView[mCurrentChosse - 1];
        UpDateUi(stView);
    }

    public void UpdateSliderValue()
    {
        // The inverse of OnStepValueChange: record 3 of 5 gives 2/4 = 0.5, which maps back to 3.
        // Only OnStepValueChange redraws a record, so the view changes only when the slider's
        // change reaches it.
        float fValue = (float)(mCurrentChosse - 1) / (float)(mTotal - 1);
        sdSteps.value = fValue;
    }

    public void OnClickBtnLeft()
    {
        // The buttons do not check bounds themselves; they depend on UpdateStepsButton disabling
        // them at each end.
        mCurrentChosse--;
        UpdateSliderValue();
    }

    public void OnClickBtnRight()
    {
        mCurrentChosse++;
        UpdateSliderValue();
    }

    public void OnClickBtnBegin()
    {
        mCurrentChosse = 1;
        UpdateSliderValue();
    }

    public void OnClickBtnEnd()
    {
        mCurrentChosse = mTotal;
        UpdateSliderValue();
    }

    //德州扑克显示操作
    private void RushComPokers(System.Collections.Generic.List<int> lstCards)
    {
        mComPokerItem.gameObject.SetActive(false);
        mComPokerItem.InitInfoReview(lstCards);
    }

    /// <summary>
    /// share 回顾手牌
    /// </summary>
    public void OnClickShare()
    {
        // The capture height grows with the row count, hidden rows included: 160 plus one cell
        // height per row. For example, 160 + 100 × 4 = 560, with an offset of 560/2 − 160 = 120
        // and a width of 640.
        float mHight = 160 + grItems.cellHeight * arItems.Length;
        ScreenShotUtility.ScreenShotToBytes1(goShareItem, GetBytesCallBack, mHight, mHight / 2 - 160.0f, 640);
    }
    //微信分享
    public void GetBytesCallBack(byte[] btyes)
    {
        // The captured bytes open UIShare as an ST_PIC share, and "UIReviewDetail" is passed
        // through to UIFormManager.OpenForm.
        UIShare.OpenShareWnd(SHARE_TYPE.ST_PIC, StringUtility.Localize(50070023, "德友圈-手牌回顾"), string.Empty, "http://www.share-site.example", btyes, "UIReviewDetail");
    }
    public void OnClickTgCollect()
    {
        // Returns when the toggle already matches bCollect, which is the case when UpDateUi sets
        // the toggle from saved state, so only a user change sends a request.
        if (bCollect == tgCollect.value)
            return;

        bCollect = tgCollect.value;
        string strKey = lGameID + "_" + iHandNum;
        string strMsgUrl = TagDef.GetPokerRecordCollectUrl();//msgurl
        // Match hands add the table ID to both the key and the path. The path is the base URL,
        // /match or /game, /save or /cancel, then time, game ID, table ID (matches only), hand
        // number and player ID.
        if (bSng)
        {
            strKey = strKey + "_" + iTableID;
            strMsgUrl = strMsgUrl + "/match" + (bCollect ? "/save" : "/cancel") + "/" + lTime.ToString() +
            "/" + lGameID.ToString() + "/" + iTableID.ToString() + "/" + iHandNum.ToString() + "/" + AvatarUtility.GetPlayerID();
            // /api/matchgamerecord/save/{time}/{game_id}/{table_id}/{hand_num}/{playerid}
            // /api/matchgamerecord/cancel/{time}/{game_id}/{table_id}/{hand_num}/{playerid}
        }
        else
        {
            strMsgUrl = strMsgUrl + "/game" + (bCollect ? "/save" : "/cancel") + "/" + lTime.ToString() +
            "/" + lGameID.ToString() + "/" + iHandNum.ToString() + "/" + AvatarUtility.GetPlayerID();
            // /api/gamerecord/save/{time}/{game_id}/{hand_num}/{playerid}
            // /api/gamerecord/cancel/{time}/{game_id}/{hand_num}/{playerid}
        }
        if (strClubName != string.Empty)
        {
            // When present, the club name becomes the last segment, escaped so that spaces or
            // slashes in it cannot split the path.
            strMsgUrl = strMsgUrl + "/" +Uri.EscapeDataString(strClubName);
        }
        ReView.SendMsgToWebServer(strMsgUrl, bCollect);
        // Saved locally right after sending, without waiting for the server's answer. UpDateUi
        // reads it back under the same key.
        PlayerPrefs.SetInt(strKey, bCollect ? 1 : 0);
    }
}
