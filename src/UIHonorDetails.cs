/*
 * Shows one club member's honor-point breakdown: eight gain counters, the list of founder
 * correction events, and the totals. InitData is the entry point and must receive the member's
 * achievement data before anything else runs. It fills MemHonorPlusLst, which OnShowGrid turns
 * into cloned rows, and it stores mAchievementInfo, which OnShowReduceGrid and BtnModifyOk read
 * later. Correction requests go to the server through BtnModifyOk. This form only sends the
 * request and closes the input; it does not update the shown numbers itself.
 */
using UnityEngine;
using System.Collections.Generic;

using CfgDef;

/// <summary>
/// 明细界面
/// </summary>
public class UIHonorDetails : UIForm
{
    /// <summary>
    /// 展示界面
    /// </summary>
    public UILabel ul_MemberName;
    public UILabel ul_MemberNick;
    public UILabel ul_MemberID;
    public UISprite us_Tag;
    public UIPortraitComponent Portrait;	
    public GameObject goPlusPanel;
    public GameObject goPlusItem;
    public UIGrid grid;
    /// <summary>
    /// Localized format strings, one per gain row; the array index becomes the row's m_Id and
    /// selects the icon and counters in InitData's switch.
    /// </summary>
    private string[] HonorInfo_Arr;
    /// <summary>
    /// Row data rebuilt on each InitData call; OnShowGrid renders exactly these entries in this
    /// order.
    /// </summary>
    private List<CfgDef.MemHonorPlus> MemHonorPlusLst = new List<CfgDef.MemHonorPlus>();
    /// <summary>
    /// Cloned gain rows currently in the grid, kept so the next OnShowGrid can destroy them before
    /// building new ones.
    /// </summary>
    private List<GameObject> MemHonorPlusItemLst = new List<GameObject>();

    //reduce
    private GameProtocol.ClubAchievementInfo mAchievementInfo;
    public GameObject goReduceData;
    public GameObject goReduceNone;
    public GameObject goReducePanel;
    public GameObject goReduceItem;
    public UIGrid ReduceGrid;
    public UILabel ul_StarStatistics;
    public GameObject goEllipsisTtem;
    public UILabel ul_TolModify;
    public UILabel ul_CurHonor;
    public GameObject goModifyBtn;
    public GameObject goCorrect;
    public UIInput ui_CorrectNum;

    /// <summary>
    /// Cloned correction-event rows, destroyed and rebuilt the same way by OnShowReduceGrid.
    /// </summary>
    private List<GameObject> MemHonorReduceItemLst = new List<GameObject>(); 
	// Use this for initialization
	void Start () 
    {
	}
    /// <summary>
    /// 初始化数据（增长数据）
    /// </summary>
    /// <param name="tAchievementInfo"></param>
    /// <param name="role_id"></param>
    public void InitData(GameProtocol.ClubAchievementInfo tAchievementInfo, int role_id)
    {
        // The data is stored before the null check, so a null argument also clears any earlier
        // data before the form closes.
        mAchievementInfo = tAchievementInfo;
        if (mAchievementInfo == null)
        {
            OnClose();
            return;
        }

        // The member is looked up in the currently selected club; if the role is not found there,
        // the form closes instead of showing a partial card.
        GameProtocol.RoleInfoInClub tMemInfo = ClubManager.Instance.GetClubMember(ClubUtility.SelectClubID, role_id);
        if (tMemInfo == null)
        {
            OnClose();
            return;
        }
        if (Portrait)
        {
            Portrait.SetPortrait(tMemInfo.icon_id, true);
        }
        ul_MemberName.text = tMemInfo.role_name;
        ul_MemberID.text = "ID: " + tMemInfo.role_id;
        string Remarkname = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(tMemInfo.role_id);
        if (!string.IsNullOrEmpty(Remarkname))
        {
            ul_MemberNick.text = string.Format(StringUtility.Localize(30030099, "备注：{0}"), Remarkname);
        }
        else
        {
            ul_MemberNick.text = StringUtility.Localize(50010006, "备注：无");
        }
        RemarkTagType Tagtype = Singleton<FriendMgr>.Instance.GetRemarkTagByPlayerID(tMemInfo.role_id);
        if (Tagtype == RemarkTagType.eRemarkTag_None)
        {
            us_Tag.gameObject.SetActive(false);
        }
        else
        {
            us_Tag.gameObject.SetActive(true);
            CFG_RemarkTag tag = Singleton<ConfTagColor>.Instance.GetRemarkTag(Tagtype);
            if (tag != null)
            {
                us_Tag.color = new Color(tag.m_R / 255f, tag.m_G / 255f, tag.m_B / 255f);
            }
            // Places the tag just right of the remark label's end, with a gap of two thirds of the
            // tag width; e.g. label x 100, width 150, tag width 30 gives x = 100 + 150 + 20 = 270.
            us_Tag.transform.localPosition = new Vector3(ul_MemberNick.transform.localPosition.x + ul_MemberNick.width + (us_Tag.width * 2 / 3f), us_Tag.transform.localPosition.y, us_Tag.transform.localPosition.z);
        }

        // Cleared first so that calling InitData again for another member does not append rows to
        // the old ones.
        MemHonorPlusLst.Clear();
        HonorInfo_Arr = new string[]{StringUtility.Localize(30040014, "[878787]在俱乐部的手数共[-][53bfe2]{0}[-][878787]手[-]"), 
                                     StringUtility.Localize(30040015, "[878787]获得土豪称号共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040016, "[878787]获得大鱼称号共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040017, "[878787]获得鲨鱼称号共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040018, "[878787]获得劳模称号共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040019, "[878787]击中金刚手牌共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040020, "[878787]击中同花顺手牌共[-][53bfe2]{0}[-][878787]次[-]"),
                                     StringUtility.Localize(30040021, "[878787]击中皇家同花顺手牌共[-][53bfe2]{0}[-][878787]次[-]")};
        for (int i = 0; i < HonorInfo_Arr.Length; i++)
        {
            MemHonorPlus newMHPlus = new MemHonorPlus();
            newMHPlus.m_Id = i;
            newMHPlus.m_HonorName = HonorInfo_Arr[i];
            switch (newMHPlus.m_Id)
            {
                case 0:
                    newMHPlus.m_IconName = "honur_type_hands";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.hands;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.hand_achievements;
                    }
                    break;

                case 1:
                    newMHPlus.m_IconName = "honur_type_rich";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.tyrants;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.tyrant_achievements;
                    }
                    break;

                case 2:
                    newMHPlus.m_IconName = "honur_type_fish";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.bigfishs;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.bigfish_achievements;
                    }
                    break;

                case 3:
                    newMHPlus.m_IconName = "honur_type_shark";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.sharks;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.shark_achievements;
                    }
                    break;

                case 4:
                    newMHPlus.m_IconName = "honur_type_worker";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.workers;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.worker_achievements;
                    }
                    break;

                case 5:
                    newMHPlus.m_IconName = "honur_type_four";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.four_kinds;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.four_kind_achievements;
                    }
                    break;

                case 6:
                    newMHPlus.m_IconName = "honur_type_straight";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.straights;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.straight_achievements;
                    }
                    break;

                case 7:
                    newMHPlus.m_IconName = "honur_type_royal";
                    if (mAchievementInfo.gainInfo != null)
                    {
                        newMHPlus.m_Times = mAchievementInfo.gainInfo.royals;
                        newMHPlus.m_HonorNum = mAchievementInfo.gainInfo.royal_achievements;
                    }
                    break;

                default:
                    break;

            }
            // Without gainInfo, every row still appears, but with both counters forced to 0.
            if (mAchievementInfo.gainInfo == null)
            {
                newMHPlus.m_Times = 0;
                newMHPlus.m_HonorNum = 0;
            }
            MemHonorPlusLst.Add(newMHPlus);
        }
        // A start_time of 0 or below means no start date, so the "statistics since" label is
        // hidden.
        if (tAchievementInfo.start_time > 0)
        {
            ul_StarStatistics.gameObject.SetActive(true);
            System.DateTime startTime = Singleton<ServerTime>.Instance.GetDateTimeByTime32(tAchievementInfo.start_time);
            string showStartTime = string.Format(StringUtility.Localize(30030090, "{0:yyyy年MM月dd日}"), startTime);
            ul_StarStatistics.text = string.Format("({0})", string.Format(StringUtility.Localize(30040002, "{0}开始统计"), showStartTime));
        }
        else
        {
            ul_StarStatistics.gameObject.SetActive(false);
        }
        // The correction input starts closed each time new data is shown.
        CloseCorrect();
        OnShowGrid();

        //reduce
        if (mAchievementInfo.modifyInfo == null)
        {
            // A missing modifyInfo and an empty event list both lead to the same "none" state;
            // OnShowReduceGrid is only reached when events exist, because it reads
            // modifyInfo.events without a null check.
            goReduceData.SetActive(false);
            goReduceNone.SetActive(true);
        }
        else if (mAchievementInfo.modifyInfo.events.Count <= 0)
        {
            goReduceData.SetActive(false);
            goReduceNone.SetActive(true);
        }
        else
        {
            goReduceData.SetActive(true);
            goReduceNone.SetActive(false);
            OnShowReduceGrid();
            // Sums modify_count over all events; e.g. events of 3 and 4 give 7, and against a
            // modify_achievements of 5 the ellipsis row is shown.
            int showCount = 0;
            foreach (GameProtocol.ClubAchievementModifyEventInfo tEvent in mAchievementInfo.modifyInfo.events)
            {
                showCount += tEvent.modify_count;
            }
            goEllipsisTtem.SetActive((showCount > mAchievementInfo.modify_achievements) ? true : false);
        }
        ul_TolModify.text = mAchievementInfo.modify_achievements + "";
        ul_CurHonor.text = mAchievementInfo.achievements + "";
        // Only the club founder sees the correction button.
        goModifyBtn.SetActive(AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() ? true : false);
    }
    /// <summary>
    /// 明细显示
    /// </summary>
    public void OnShowGrid()
    {
        // Destroys the clones from the previous render so rows are not duplicated when the grid is
        // redrawn.
        foreach (GameObject item in MemHonorPlusItemLst)
        {
            item.SetActive(false);
            GameObject.Destroy(item.gameObject);
        }
        MemHonorPlusItemLst.Clear();

        // The template is hidden so only clones show; clones made from it afterwards also start
        // inactive until AddItemObject activates them.
        if (goPlusItem)
        {
            goPlusItem.SetActive(false);
        }

        foreach (MemHonorPlus item in MemHonorPlusLst)
        {
            AddItemObject(item);
        }

        // Reposition lays out the newly parented clones inside the grid.
        grid.Reposition();
    }
    /// <summary>
    /// 刷新明细
    /// </summary>
    /// <param name="honorPlus"></param>
    public void AddItemObject(MemHonorPlus honorPlus)
    {
        // Setting transform.parent keeps the world transform, so local position, rotation and
        // scale are reset afterwards to sit cleanly under the panel.
        GameObject go = GameObject.Instantiate(goPlusItem);
        go.transform.parent = goPlusPanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        DrawItem(go, honorPlus);
        go.SetActive(true);
        MemHonorPlusItemLst.Add(go);
    }
    public void DrawItem(GameObject go, MemHonorPlus honorPlus)
    {
        // Each child is looked up by name and silently skipped if missing, so a template without
        // some children still renders the rest.
        Transform icon = go.transform.FindChild("Icon");
        if (icon)
        {
            UISprite sp = icon.GetComponent<UISprite>();
            if (sp)
            {
                sp.spriteName = honorPlus.m_IconName;
                // MakePixelPerfect resets the sprite to its native size, and it is then scaled to
                // 60% using integer math; e.g. 47 becomes 47 * 6 / 10 = 28.
                sp.MakePixelPerfect();
                sp.width = sp.width * 6 /  10;
                sp.height = sp.height * 6 / 10;
            }
        }
        Transform content = go.transform.FindChild("content");
        if (content)
        {
            UILabel ul_content = content.GetComponent<UILabel>();
            if (ul_content)
            {
                // m_HonorName is a format string whose {0} receives the count; e.g. a times value
                // of 12 fills the first row's placeholder with 12.
                ul_content.text = string.Format(honorPlus.m_HonorName, honorPlus.m_Times);
            }
        }
        Transform honor = go.transform.FindChild("honor");
        if (honor)
        {
            UILabel ul_honor = honor.GetComponent<UILabel>();
            if (ul_honor)
            {
                ul_honor.text = honorPlus.m_HonorNum.ToString();
            }
        }
    }
    /// <summary>
    /// 减少明细显示
    /// </summary>
    public void OnShowReduceGrid()
    {
        // Same rebuild pattern as OnShowGrid; precondition: mAchievementInfo.modifyInfo is
        // non-null.
        foreach (GameObject item in MemHonorReduceItemLst)
        {
            item.SetActive(false);
            GameObject.Destroy(item.gameObject);
        }
        MemHonorReduceItemLst.Clear();

        if (goReduceItem)
        {
            goReduceItem.SetActive(false);
        }

        foreach (GameProtocol.ClubAchievementModifyEventInfo tEvent in mAchievementInfo.modifyInfo.events)
        {
            ReduceAddItemObject(tEvent);
        }

        ReduceGrid.Reposition();
    }
    /// <summary>
    /// 刷新减少明细
    /// </summary>
    /// <param name="tEvent"></param>
    public void ReduceAddItemObject(GameProtocol.ClubAchievementModifyEventInfo tEvent)
    {
        GameObject go = GameObject.Instantiate(goReduceItem);
        // Subtracting from a fixed constant reverses the order of the names: modify_time 100 gives
        // ...9900 and 200 gives ...9800, so a later event gets a smaller name.
        go.name = (10000000000L - tEvent.modify_time).ToString();
        go.transform.parent = goReducePanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        DrawReduceItem(go, tEvent);
        go.SetActive(true);
        MemHonorReduceItemLst.Add(go);
    }
    /// <summary>
    /// Fills one event row with its date and amount; the wording depends on is_empty_time.
    /// </summary>
    public void DrawReduceItem(GameObject go, GameProtocol.ClubAchievementModifyEventInfo tEvent)
    {
        Transform content = go.transform.FindChild("content");
        if (content)
        {
            UILabel ul_content = content.GetComponent<UILabel>();
            if (ul_content)
            {
                System.DateTime time = Singleton<ServerTime>.Instance.GetDateTimeByTime32(tEvent.modify_time);
                string Show_timelog = string.Format(StringUtility.Localize(30040065, "{0:yyyy年MM月dd日}"), time);
                // An is_empty_time of exactly 1 picks the "points cleared" text; any other value
                // picks the "points corrected" text.
                if (tEvent.is_empty_time == 1)
                {
                    ul_content.text = string.Format(StringUtility.Localize(30040022, "{0}创始人点数清空"), Show_timelog);
                }
                else
                {
                    ul_content.text = string.Format(StringUtility.Localize(30040023, "{0}创始人点数修正"), Show_timelog); ;
                }
            }
        }
        Transform honor = go.transform.FindChild("honor");
        if (honor)
        {
            UILabel ul_honor = honor.GetComponent<UILabel>();
            if (ul_honor)
            {
                ul_honor.text = tEvent.modify_count.ToString();
            }
        }
    }

    public void OpenCorrect()
    {
        // The input is reset to "0" each time it opens, so a value entered earlier is not carried
        // over.
        ui_CorrectNum.value = "0";
        goCorrect.SetActive(true);
    }

    public void CloseCorrect()
    {
        goCorrect.SetActive(false);
    }

    /// <summary>
    /// Parses the input and sends a correction request for this member in the selected club.
    /// Non-numbers, 0, and magnitudes larger than the current achievements all show the same error
    /// and send nothing.
    /// </summary>
    public void BtnModifyOk()
    {
        int tAddHonor = 0;
        bool isOk = int.TryParse(ui_CorrectNum.value, out tAddHonor);
        if (isOk)
        {
            // A positive entry N is sent as -N; e.g. 5 becomes modifys = -5 when achievements are
            // at least 5.
            if (tAddHonor > 0)
            {
                if (tAddHonor > mAchievementInfo.achievements)
                {
                    HUDInfo.ShowErrorMsg(StringUtility.Localize(30040063, "操作失败，请正确输入"));
                    return;
                }
                // A blocking wait UI is shown before sending; while it shows, btnBack ignores back
                // input.
                UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8, true, false, true);
                NetUtility.Send(new GameProtocol.ModifyClubRoleAchievement_Req()
                {
                    club_id = ClubUtility.SelectClubID,
                    role_id = mAchievementInfo.role_id,
                    modifys = -tAddHonor
                });
                CloseCorrect();
            }
            else if (tAddHonor < 0)
            {
                // A negative entry is sent unchanged, so both signs send a reduction; e.g. -3
                // sends modifys = -3. The magnitude is checked against the current points first.
                if(Mathf.Abs(tAddHonor) > mAchievementInfo.achievements)
                {
                     HUDInfo.ShowErrorMsg(StringUtility.Localize(30040063, "操作失败，请正确输入"));
                     return;
                }
                UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8, true, false, true);
                NetUtility.Send(new GameProtocol.ModifyClubRoleAchievement_Req()
                {
                    club_id = ClubUtility.SelectClubID,
                    role_id = mAchievementInfo.role_id,
                    modifys = tAddHonor
                });
                CloseCorrect();
            }
            else
            {
                HUDInfo.ShowErrorMsg(StringUtility.Localize(30040063, "操作失败，请正确输入"));
            }
        }
        else
        {
            HUDInfo.ShowErrorMsg(StringUtility.Localize(30040063, "操作失败，请正确输入"));
        }
    }

    /// <summary>
    /// Nothing extra happens on show; content is filled only by InitData.
    /// </summary>
    protected override void _OnShow()
    {
    }

    protected override void _OnHide()
    {
        base._OnHide();
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the hardware back key arrives as Escape and is treated as a back press.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        // The gesture flag on UISystem is reset as soon as it is seen, so one gesture triggers
        // only one back action.
        UISystem tUISystem = GameObject.FindObjectOfType<UISystem>();
        if (tUISystem)
        {
            if (tUISystem.isGesture)
            {
                tUISystem.isGesture = false;
                btnBack();
            }
        }
    }

    public override void OnClose()
    {
        // The exit direction and destroy flag are set before base.OnClose so they are in place
        // when the base runs.
        mDirection = UIForm.ShowHideDirection.right_out;
        isDestroy = true;
        base.OnClose();
    }

    public void btnBack()
    {
        // Back input is ignored while a message box or the wait block is showing.
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed())
            return;

        OnClose();
    }
}
