/*
 * Shows the summary screen for one finished room record: a header with the time span, host,
 * blinds, totals, origin and game type; a list of rows for insurance, jackpot and each player; and
 * four award slots for players picked by ranking rules. SetInfo is the entry point. It sorts the
 * record's players by result from highest to lowest. The row ranks, GetShark and GetBigFish all
 * rely on that order, both inside SetInfo and later in the click handlers. GetTyrant and GetWorker
 * sort whatever list they are given, so their callers pass a copy to keep that order. SetInfo also
 * looks for a locally saved replay file matching the record and enables the detail button only if
 * one is found.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// A form that is filled once per record through SetInfo. The click handlers read the stored record
/// afterwards, so none of them can run usefully before SetInfo.
/// </summary>
public class UIStatistics : UIForm {
    #region 左侧头部统计信息控件展示
    public UILabel lbTime;  //战局时间
    public UILabel lbCreater;  //牌局房主
    public UILabel lbRoomName; //牌局房间
    public UILabel lbSBBlind; //大小盲
    public UILabel lbTotalTimes; //总手数
    public UILabel lbMaxPOT; //最大底池
    public UILabel lbTotalBuy; //总买入
    public UILabel lbClub; //创建牌局位置
    public UILabel lbClubName; //创建牌局位置名称
    public UILabel lbType;  //类型
    public UILabel lbPlayers;  //玩家数

    /// <summary>
    /// The hidden template cloned for every row in SetRoleInfo. Each clone must carry a
    /// BoxCollider, because its height is summed for layout.
    /// </summary>
    public GameObject goPreab; //下注记录预制体
    public GameObject NoneInfo; //无信息控件
    public UITable grPreab; //预制体排列控件

    /// <summary>
    /// The record passed to SetInfo. It is kept after its player list is sorted, so later clicks
    /// recompute award winners from the same data and the same order.
    /// </summary>
    private RoomRecord mInfo = null;

    /// <summary>
    /// Holds the rows spawned by the previous SetRoleInfo call, so they can be destroyed before a
    /// new record is shown.
    /// </summary>
    public List<GameObject> lstGo = new List<GameObject>();
    #endregion
    #region 右侧人物信息统计展示
    public GameObject goBtnDetail;
    public UILabel lbShark; //鲨鱼
    public UILabel lbBigFish; //大鱼
    public UILabel lbTyrant; //土豪
    public UILabel lbWorks; //工蚁

    public UIPortraitComponent sPortrait; //鲨鱼头像
    public UIPortraitComponent bPortrait; //大鱼头像
    public UIPortraitComponent tPortrait; //土豪头像
    public UIPortraitComponent wPortrait; //工蚁头像
    #endregion

    public GameObject goTitle;

    public UIButton BtnDetail;

    /// <summary>
    /// The folder name under the persistent data path where replay files are searched for.
    /// </summary>
    private string m_LocalFoldName = "TorsaBex";
    /// <summary>
    /// The full path of the replay file found for the current record, or empty when none matched.
    /// OnClickHandDetail passes it on unchanged.
    /// </summary>
    private string FileName = string.Empty;
    /// <summary>
    /// Collapses the title panel each time the form is shown, so it never stays open from an
    /// earlier visit.
    /// </summary>
    protected override void _OnShow()
    {
        base._OnShow();
        if (goTitle)
        {
            goTitle.SetActive(false);
        }
    }
    protected override void _OnHide()
    {
        base._OnHide();
    }
    //设置战局统计信息
    public void SetInfo(RoomRecord mRecord)
    {   
        mInfo = mRecord;
        mInfo.roleinfo.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t2.result.CompareTo(t1.result);
        });
        SetBaseInfo(mRecord.roomname);
        SetRoleInfo();
        SetVipInfo();

        // The path is reset first so that a file found for an earlier record cannot stay linked
        // when no file exists for this one.
        FileName = string.Empty;
        int StartTime = 0;
        string FullName = string.Empty;
        bool bFind = false;
        // Saved start times may differ slightly from the server value, so five seconds are tried
        // from earliest to latest, and the first existing file wins. For example, with starttime
        // 1000 the loop checks 998, 999, 1000, 1001 and 1002.
        for (int i = -2; i <= 2; i++)
        {
            StartTime = mInfo.starttime + i;
            // The file name is made from the local player id, the candidate start time and the
            // room id, joined by underscores.
            FullName = AvatarUtility.GetPlayerID() + "_" + StartTime.ToString() + "_" + mInfo.roomid.ToString();
            string LocalPath = UnityPlatformUtils.GetPersistPath() + m_LocalFoldName + "/" + FullName;
            if (System.IO.File.Exists(LocalPath))
            {
                bFind = true;
                FileName = LocalPath;
                break;
            }
        }
        // The detail button is always shown. Only its enabled state depends on whether a replay
        // file was found.
        goBtnDetail.SetActive(true);
        if (!bFind)
        {
            BtnDetail.isEnabled = false;
        }
        else
        {
            BtnDetail.isEnabled = true;
        }
    }
    void SetBaseInfo(string strRoomName)
    {
        if (lbTime)
        {
            DateTime dt_start = ServerTime.Instance.GetDateTimeByTime32(mInfo.starttime);
            DateTime dt_end = ServerTime.Instance.GetDateTimeByTime32(mInfo.end_time);
            // The duration is in seconds. The first division by 60 is integer division, so
            // leftover seconds are dropped before hours are computed. For example, 5430 seconds
            // gives 90 minutes, and then 1.5 hours.
            int Sec = mInfo.end_time - mInfo.starttime;
            lbTime.text = string.Format(StringUtility.Localize(40020010, "{0:D2}月{1:D2}日 {2:D2}:{3:D2} - {4:D2}月{5:D2}日 {6:D2}:{7:D2} (总时长：[-][23C9FF]{8}[-] h)"), dt_start.Month, dt_start.Day, dt_start.Hour, dt_start.Minute, dt_end.Month, dt_end.Day, dt_end.Hour, dt_end.Minute, (Sec) / 60 / 60.0f);
        }

        if (lbCreater)
        {
            lbCreater.text = StringUtility.Localize(20000058, "房主:") + " " + mInfo.honame;
        }

        if (lbRoomName)
        {
            lbRoomName.text = StringUtility.Localize(40020011, "房间：") + strRoomName;
        }

        // The ante suffix is shown only when ante is positive and the integer product ante times
        // bb divided by 10000 is still above zero. For example, ante 500 with bb 200 gives 100000
        // / 10000 = 10, shown as "(10)". Ante 10 with bb 200 gives 2000 / 10000 = 0, so nothing is
        // added.
        string strAnte = (mInfo.ante > 0 && (mInfo.ante * mInfo.bb) / 10000 > 0) ? string.Format("[-][E2D153]({0})[-]", (mInfo.ante * mInfo.bb) / 10000) : string.Empty;

        // With straddle on, a third blind of twice the big blind is appended. For example, sb 1
        // and bb 2 display as "1/2/4".
        string straddle = mInfo.straddle ? "/" + StringUtility.ToCurrency(mInfo.bb * 2) : string.Empty;
        if (lbSBBlind)
        {
            lbSBBlind.text = StringUtility.ToCurrency(mInfo.sb) + "/" + StringUtility.ToCurrency(mInfo.bb) + straddle + strAnte;
        }

        if (lbTotalTimes)
        {
            lbTotalTimes.text = StringUtility.ToCurrency(mInfo.totalhand);
        }

        if (lbMaxPOT)
        {
            lbMaxPOT.text = StringUtility.ToCurrency(mInfo.max_pot);
        }

        if (lbTotalBuy)
        {
            lbTotalBuy.text = StringUtility.ToCurrency(mInfo.totalbuy);
        }

        // A club id of zero marks a quick game with no club; any other id shows the record's club
        // name. Both labels are written here, but only lbClubName is checked for presence.
        if (lbClubName)
        {
            if (mInfo.clubid == 0)
            {
                lbClub.text = StringUtility.Localize(40020012, "来自");
                lbClubName.text = StringUtility.Localize(40020013, "快速局");
            }
            else
            {
                lbClub.text = StringUtility.Localize(50030004, "俱乐部");
                lbClubName.text = mInfo.club_name;
            }
        }

        if (lbType)
        {
            // Any game type other than the poker type is labelled with the second name and color.
            // The color components are byte values scaled into Unity's 0 to 1 range.
            if (mInfo.game_type == GameType.kGameTypePoker )
            {
                lbType.text = StringUtility.Localize(10000137, "德州扑克");
                lbType.color = new Color(25.0f/255.0f,82.0f/255.0f,153.0f/255.0f);
            }
            else
            {
                lbType.text = StringUtility.Localize(10000138, "奥马哈");
                lbType.color = new Color(146.0f / 255.0f, 52.0f / 255.0f, 70.0f / 255.0f);
            }
        }

        if (lbPlayers)
        {
            lbPlayers.text = mInfo.pos_num.ToString();
        }
    }
    /// <summary>
    /// Rebuilds the row list from scratch. An insurance row comes first, then a jackpot row, each
    /// only when its amount is non-zero. After those comes one row per player in result order,
    /// ranked from 1.
    /// </summary>
    void SetRoleInfo()
    {
        // Without the template, the table or the tracking list there is nothing to build, so the
        // old rows are also left in place.
        if (goPreab == null || grPreab == null || lstGo == null)
            return;

        // The template is hidden so it never shows as a row itself; only its active clones do.
        goPreab.SetActive(false);

        for (int i = 0; i < lstGo.Count; i++)
        {
            if (lstGo[i] != null)
            {
                lstGo[i].SetActive(false);
                // Deactivating before Destroy hides the row at once, because Destroy takes effect
                // only at the end of the frame and the table is repositioned within this call.
                Destroy(lstGo[i]);
            }
        }
        lstGo.Clear();

        float fHeight = 0.0f;

        // A running index shared by all row kinds. It keeps clone names unique and in spawn order,
        // for example "4RoleItem00" for insurance and "4RoleItem01" for the first player when
        // there is no jackpot.
        int Index = 0;

        if (mInfo.insurance_score != 0)
        {
            // Each clone is parented to the table and then given a zero position, identity
            // rotation and unit scale, so it takes the table's space without the template's
            // offsets.
            GameObject item = Instantiate(goPreab);
            item.transform.parent = grPreab.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.name = string.Format("4RoleItem{0:D2}", Index);
            // The template may lack the row script, so it is added on demand before being filled.
            ResultRoleItem ri = item.GetComponent<ResultRoleItem>();
            if (ri == null)
            {
                ri = item.AddComponent<ResultRoleItem>();
            }
            ri.SetInsuranceInfo(mInfo.insurance_score);
            var boxCollider = item.GetComponent<BoxCollider>();
            // Each row's collider height is added to the running total that is later passed to
            // UIAnim with the panel clip region.
            fHeight += boxCollider.size.y;
            lstGo.Add(ri.gameObject);
            Index += 1;
        }

        if (mInfo.jack_pot != 0)
        {
            GameObject item = Instantiate(goPreab);
            item.transform.parent = grPreab.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.name = string.Format("4RoleItem{0:D2}", Index);
            ResultRoleItem ri = item.GetComponent<ResultRoleItem>();
            if (ri == null)
            {
                ri = item.AddComponent<ResultRoleItem>();
            }
            ri.SetJackPotInfo(mInfo.jack_pot);
            var boxCollider = item.GetComponent<BoxCollider>();
            fHeight += boxCollider.size.y;
            lstGo.Add(ri.gameObject);
            Index += 1;
        }


        for (int i = 0; i < mInfo.roleinfo.Count; i++)
        {
            GameObject item = Instantiate(goPreab);
            item.transform.parent = grPreab.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.name = string.Format("4RoleItem{0:D2}", Index);
            ResultRoleItem ri = item.GetComponent<ResultRoleItem>();
            if (ri == null)
            {
                ri = item.AddComponent<ResultRoleItem>();
            }
            // The rank passed is i + 1, so because of the earlier sort the highest result shows as
            // rank 1.
            ri.SetInfo(mInfo.roleinfo[i], i + 1);
            var boxCollider = item.GetComponent<BoxCollider>();
            fHeight += boxCollider.size.y;
            lstGo.Add(item);
            Index += 1;
        }

        // The header block's collider height is added, so fHeight covers both the header and all
        // rows. UIAnim uses this together with the panel clip region to drive the NoneInfo object.
        BoxCollider Collider = lbTime.gameObject.transform.parent.GetComponent<BoxCollider>();
        // The total is final only here, after every row and the header have been counted, so the
        // UIAnim call must come after this line.
        fHeight += Collider.size.y;

        GameObject.Find("GameFramework").GetComponent<UIAnim>().UpdateNoneObj1(fHeight, grPreab.gameObject.transform.parent.GetComponent<UIPanel>().baseClipRegion, NoneInfo, 1);
        // Reposition lays out the rows just parented to the table, all of which start at the zero
        // position.
        grPreab.Reposition();
    }
    /// <summary>
    /// Opens the replay detail form with the path found in SetInfo. The button is disabled when no
    /// path was found, so this normally runs only with a real file.
    /// </summary>
    public void OnClickHandDetail()
    {
        UIReviewDetail mDetail = UIFormManager.OpenForm<UIReviewDetail>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER);
        if (mDetail != null)
        {
            mDetail.InitUI(FileName);
        }
    }
    /// <summary>
    /// Two routes close the form. The Escape key, which on Android is the hardware back button, and
    /// a gesture flag polled each frame from the scene's UISystem.
    /// </summary>
    void Update()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBack();
            }
        }

        UISystem mSystem = FindObjectOfType<UISystem>();
        if (mSystem && mSystem.isGesture)
        {
            // The flag is cleared before closing so one gesture triggers only one back action.
            mSystem.isGesture = false;
            OnBack();
        }
    }
    public override void OnBack()
    {
        OnClose();
    }
    /// <summary>
    /// Fills the four award slots. Any slot whose picker returns null, including unresolved ties,
    /// shows the shared "no winner" text and keeps its previous portrait.
    /// </summary>
    void SetVipInfo()
    {
        #region 鲨鱼
        RoleRecordInRoom mSInfo = GetShark();
        if (mSInfo == null)
        {
            lbShark.text = StringUtility.Localize(20000229, "不分胜负");
        }
        else
        {
            string strName = mSInfo.rolename;
            // A friend remark name, when one exists, replaces the player's own name.
            string remark = FriendMgr.Instance.GetRemarkNameByPlayerID(mSInfo.roleid);
            if (remark != null)
            {
                strName = remark;
            }
            lbShark.text = strName;

            sPortrait.SetPortrait(mSInfo.icon, true);
        }
        #endregion

        #region 大鱼
        RoleRecordInRoom mBInfo = GetBigFish();
        if (mBInfo == null)
        {
            lbBigFish.text = StringUtility.Localize(20000229, "不分胜负");
        }
        else
        {
            string strName = mBInfo.rolename;
            string remark = FriendMgr.Instance.GetRemarkNameByPlayerID(mBInfo.roleid);
            if (remark != null)
            {
                strName = remark;
            }
            lbBigFish.text = strName;
            bPortrait.SetPortrait(mBInfo.icon, true);
        }
        #endregion

        #region 土豪
        // A copy is built because GetTyrant and GetWorker sort their argument in place. Sorting
        // mInfo.roleinfo directly would break the result order that later GetShark and GetBigFish
        // calls depend on.
        List<RoleRecordInRoom> lstAllInfo = new List<RoleRecordInRoom>();
        lstAllInfo.Clear();
        foreach (var item in mInfo.roleinfo)
        {
            lstAllInfo.Add(item);
        }
        RoleRecordInRoom mTInfo = GetTyrant(lstAllInfo);
        if (mTInfo == null)
        {
            lbTyrant.text = StringUtility.Localize(20000229, "不分胜负");
        }
        else
        {
            string strName = mTInfo.rolename;
            string remark = FriendMgr.Instance.GetRemarkNameByPlayerID(mTInfo.roleid);
            if (remark != null)
            {
                strName = remark;
            }
            lbTyrant.text = strName;

            tPortrait.SetPortrait(mTInfo.icon, true);
        }
        #endregion

        #region 工蚁
        // The copy has already been sorted by buy in GetTyrant; GetWorker re-sorts it by hands, so
        // that earlier order has no effect.
        RoleRecordInRoom mWInfo = GetWorker(lstAllInfo);
        if (mWInfo == null)
        {
            lbWorks.text = StringUtility.Localize(20000229, "不分胜负");
        }
        else
        {
            string strName = mWInfo.rolename;
            string remark = FriendMgr.Instance.GetRemarkNameByPlayerID(mWInfo.roleid);
            if (remark != null)
            {
                strName = remark;
            }
            lbWorks.text = strName;

            wPortrait.SetPortrait(mWInfo.icon, true);
        }
        #endregion
    }
    /// <summary>
    /// Picks the player with the largest buy-in among those who played at least one hand. Ties go
    /// first to the lowest result, then to the fewest hands. If several players are still tied, it
    /// returns null. A single player is enough to produce a winner.
    /// </summary>
    RoleRecordInRoom GetTyrant(List<RoleRecordInRoom> lstAllInfo)
    {
        RoleRecordInRoom mRole = null;
        if (lstAllInfo.Count < 1)
        {
            return mRole;
        }

        lstAllInfo.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t2.buy.CompareTo(t1.buy);
        });

        List<RoleRecordInRoom> lstBuy = new List<RoleRecordInRoom>();
        lstBuy.Clear();

        bool bFound = false;

        int buy = 0;
        for (int i = 0; i < lstAllInfo.Count; i++)
        {
            // Players with no hands are skipped without ending the run, so they cannot win and
            // cannot split a tie.
            if (lstAllInfo[i].hand < 1)
            {
                continue;
            }
            if (!bFound)
            {
                bFound = true;
                buy = lstAllInfo[i].buy;
                lstBuy.Add(lstAllInfo[i]);
            }
            else if (bFound)
            {
                if (lstAllInfo[i].buy == buy)
                {
                    lstBuy.Add(lstAllInfo[i]);
                }
                else
                {
                    // The list is sorted by buy in descending order, so the first different buy
                    // ends the top group. For example, buys 800, 800, 500 give a group of two.
                    break;
                }
            }
        }

        if (lstBuy.Count <= 0)
        {
            return mRole;
        }

        if (lstBuy.Count == 1)
        {
            mRole = lstBuy[0];
            return mRole;
        }

        lstBuy.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.result.CompareTo(t2.result);
        });

        List<RoleRecordInRoom> lstResult = new List<RoleRecordInRoom>();
        lstResult.Clear();
        // Sorting ascending makes the first entry the lowest result, and the loop gathers everyone
        // tied with it.
        int result = lstBuy[0].result;
        for (int i = 0; i < lstBuy.Count; i++)
        {
            if (lstBuy[i].result == result)
            {
                lstResult.Add(lstBuy[i]);
            }
            else
            {
                break;
            }
        }

        if (lstResult.Count == 1)
        {
            mRole = lstResult[0];
            return mRole;
        }

        lstResult.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.hand.CompareTo(t2.hand);
        });

        List<RoleRecordInRoom> lstHand = new List<RoleRecordInRoom>();
        lstHand.Clear();
        int hand = lstResult[0].hand;
        for (int i = 0; i < lstResult.Count; i++)
        {
            if (lstResult[i].hand == hand)
            {
                lstHand.Add(lstResult[i]);
            }
            else
            {
                break;
            }
        }

        if (lstHand.Count == 1)
        {
            mRole = lstHand[0];
            return mRole;
        }

        // Reaching here means a tie on buy, result and hands, which yields no winner.
        return mRole;
    }

    /// <summary>
    /// Picks the player with the highest result among those with at least one hand. Ties go first
    /// to the smallest buy-in, then to the fewest hands, and otherwise the method returns null. It
    /// needs at least two players in the record. It relies on mInfo.roleinfo being sorted by result
    /// in descending order, as SetInfo does.
    /// </summary>
    RoleRecordInRoom GetShark()
    {
        RoleRecordInRoom mRole = null;
        if (mInfo.roleinfo.Count <= 1)
        {
            return mRole;
        }

        List<RoleRecordInRoom> lstResult = new List<RoleRecordInRoom>();
        lstResult.Clear();

        bool bFound = false;

        int result = 0;
        // Walks from the front of the sorted list, so the first counted player has the highest
        // result. For example, results 500, 500, -200 with buys 200 and 400 give a tied pair, and
        // the buy-200 player wins.
        for (int i = 0; i < mInfo.roleinfo.Count; i++)
        {
            if (mInfo.roleinfo[i].hand < 1)
            {
                continue;
            }
            if (!bFound)
            {
                bFound = true;
                result = mInfo.roleinfo[i].result;
                lstResult.Add(mInfo.roleinfo[i]);
            }
            else if (bFound)
            {
                if (mInfo.roleinfo[i].result == result)
                {
                    lstResult.Add(mInfo.roleinfo[i]);
                }
                else
                {
                    break;
                }
            }
        }

        if (lstResult.Count <= 0)
        {
            return mRole;
        }

        if (lstResult.Count == 1)
        {
            mRole = lstResult[0];
            return mRole;
        }

        lstResult.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.buy.CompareTo(t2.buy);
        });

        List<RoleRecordInRoom> lstBuy = new List<RoleRecordInRoom>();
        lstBuy.Clear();
        int buy = lstResult[0].buy;
        for (int i = 0; i < lstResult.Count; i++)
        {
            if (lstResult[i].buy == buy)
            {
                lstBuy.Add(lstResult[i]);
            }
            else
            {
                break;
            }
        }

        if (lstBuy.Count == 1)
        {
            mRole = lstBuy[0];
            return mRole;
        }

        lstBuy.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.hand.CompareTo(t2.hand);
        });

        List<RoleRecordInRoom> lstHand = new List<RoleRecordInRoom>();
        lstHand.Clear();
        int hand = lstBuy[0].hand;
        for (int i = 0; i < lstBuy.Count; i++)
        {
            if (lstBuy[i].hand == hand)
            {
                lstHand.Add(lstBuy[i]);
            }
            else
            {
                break;
            }
        }

        if (lstHand.Count == 1)
        {
            mRole = lstHand[0];
            return mRole;
        }

        return mRole;
    }

    /// <summary>
    /// Picks the player with the lowest result among those with at least one hand. Ties go first to
    /// the fewest hands, then to the largest buy-in, and otherwise the method returns null. Like
    /// GetShark, it needs two or more players and the descending result order set by SetInfo.
    /// </summary>
    RoleRecordInRoom GetBigFish()
    {
        RoleRecordInRoom mRole = null;
        if (mInfo.roleinfo.Count <= 1)
        {
            return mRole;
        }

        List<RoleRecordInRoom> lstResult = new List<RoleRecordInRoom>();
        lstResult.Clear();

        bool bFound = false;

        int result = 0;
        // Walks backwards, so the first counted player is the one with the lowest result. Players
        // with zero hands at the tail are skipped.
        for (int i = mInfo.roleinfo.Count - 1; i >= 0; i--)
        {
            if (mInfo.roleinfo[i].hand < 1)
            {
                continue;
            }
            if (!bFound)
            {
                bFound = true;
                result = mInfo.roleinfo[i].result;
                lstResult.Add(mInfo.roleinfo[i]);
            }
            else if (bFound)
            {
                if (mInfo.roleinfo[i].result == result)
                {
                    lstResult.Add(mInfo.roleinfo[i]);
                }
                else
                {
                    break;
                }
            }
        }

        if (lstResult.Count <= 0)
        {
            return mRole;
        }

        if (lstResult.Count == 1)
        {
            mRole = lstResult[0];
            return mRole;
        }

        lstResult.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.hand.CompareTo(t2.hand);
        });

        List<RoleRecordInRoom> lstHand = new List<RoleRecordInRoom>();
        lstHand.Clear();
        int Hand = lstResult[0].hand;
        for (int i = 0; i < lstResult.Count; i++)
        {
            if (lstResult[i].hand == Hand)
            {
                lstHand.Add(lstResult[i]);
            }
            else
            {
                break;
            }
        }

        if (lstHand.Count == 1)
        {
            mRole = lstHand[0];
            return mRole;
        }

        // Descending sort, so the tied players who bought in most come first.
        lstHand.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t2.buy.CompareTo(t1.buy);
        });

        List<RoleRecordInRoom> lstBuy = new List<RoleRecordInRoom>();
        lstBuy.Clear();
        int buy = lstHand[0].buy;
        for (int i = 0; i < lstHand.Count; i++)
        {
            if (lstHand[i].buy == buy)
            {
                lstBuy.Add(lstHand[i]);
            }
            else
            {
                break;
            }
        }

        if (lstBuy.Count == 1)
        {
            mRole = lstBuy[0];
            return mRole;
        }

        return mRole;
    }

    /// <summary>
    /// Picks the player with the most hands. Ties go first to the lowest result, then to the
    /// largest buy-in, and otherwise the method returns null. The list is sorted in place, so
    /// callers pass a copy.
    /// </summary>
    RoleRecordInRoom GetWorker(List<RoleRecordInRoom> lstAllInfo)
    {
        RoleRecordInRoom mRole = null;
        if (lstAllInfo.Count < 1)
        {
            return mRole;
        }

        lstAllInfo.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            // Descending by hands. The hand < 1 check below then only skips entries at the tail,
            // since any positive count sorts ahead of them.
            return t2.hand.CompareTo(t1.hand);
        });

        List<RoleRecordInRoom> lstHand = new List<RoleRecordInRoom>();
        lstHand.Clear();


        bool bFound = false;
        int hand = 0;
        for (int i = 0; i < lstAllInfo.Count; i++)
        {
            if (lstAllInfo[i].hand < 1)
            {
                continue;
            }
            if (!bFound)
            {
                bFound = true;
                hand = lstAllInfo[i].hand;
                lstHand.Add(lstAllInfo[i]);
            }
            else if (bFound)
            {
                if (lstAllInfo[i].hand == hand)
                {
                    lstHand.Add(lstAllInfo[i]);
                }
                else
                {
                    break;
                }
            }
        }

        if (lstHand.Count <= 0)
        {
            return mRole;
        }

        if (lstHand.Count == 1)
        {
            mRole = lstHand[0];
            return mRole;
        }

        lstHand.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t1.result.CompareTo(t2.result);
        });

        List<RoleRecordInRoom> lstResult = new List<RoleRecordInRoom>();
        lstResult.Clear();
        int result = lstHand[0].result;
        for (int i = 0; i < lstHand.Count; i++)
        {
            if (lstHand[i].result == result)
            {
                lstResult.Add(lstHand[i]);
            }
            else
            {
                break;
            }
        }

        if (lstResult.Count == 1)
        {
            mRole = lstResult[0];
            return mRole;
        }

        lstResult.Sort(delegate(RoleRecordInRoom t1, RoleRecordInRoom t2)
        {
            return t2.buy.CompareTo(t1.buy);
        });

        List<RoleRecordInRoom> lstBuy = new List<RoleRecordInRoom>();
        lstBuy.Clear();
        int buy = lstResult[0].buy;
        for (int i = 0; i < lstResult.Count; i++)
        {
            if (lstResult[i].buy == buy)
            {
                lstBuy.Add(lstResult[i]);
            }
            else
            {
                break;
            }
        }

        if (lstBuy.Count == 1)
        {
            mRole = lstBuy[0];
            return mRole;
        }

        return mRole;
    }
    /// <summary>
    /// Ignores clicks with no winner or a zero role id. Otherwise it opens the analysis form,
    /// clears any data left in it, shows the wait overlay and requests the winner's details by role
    /// id.
    /// </summary>
    public void OnClickShark()
    {
        RoleRecordInRoom mRole = GetShark();
        if (mRole == null || mRole.roleid == 0)
        {
            return;
        }
        UIAnalysis mAnalysis = UIFormManager.OpenForm<UIAnalysis>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER);
        if (mAnalysis != null)
        {
            mAnalysis.ClearData();
            UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f);
            NetUtility.Send(new GetOtherInfo_Req() { roleid = mRole.roleid });
        }
    }
    public void OnClickFish()
    {
        RoleRecordInRoom mRole = GetBigFish();
        if (mRole == null || mRole.roleid == 0)
        {
            return;
        }
        UIAnalysis mAnalysis = UIFormManager.OpenForm<UIAnalysis>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER);
        if (mAnalysis != null)
        {
            mAnalysis.ClearData();
            UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f);
            NetUtility.Send(new GetOtherInfo_Req() { roleid = mRole.roleid });
        }

    }
    /// <summary>
    /// Copies the player list before calling GetTyrant, for the same reason as in SetVipInfo. This
    /// keeps mInfo.roleinfo in result order for later GetShark and GetBigFish calls.
    /// </summary>
    public void OnClickRichman()
    {
        List<RoleRecordInRoom> lstAllInfo = new List<RoleRecordInRoom>();
        lstAllInfo.Clear();
        foreach (var item in mInfo.roleinfo)
        {
            lstAllInfo.Add(item);
        }
        RoleRecordInRoom mRole = GetTyrant(lstAllInfo);
        if (mRole == null || mRole.roleid == 0)
        {
            return;
        }
        UIAnalysis mAnalysis = UIFormManager.OpenForm<UIAnalysis>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER);
        if (mAnalysis != null)
        {
            mAnalysis.ClearData();
            UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f);
            NetUtility.Send(new GetOtherInfo_Req() { roleid = mRole.roleid });
        }

    }
    /// <summary>
    /// Uses a copy for the same reason as OnClickRichman, because GetWorker re-sorts its argument
    /// by hands.
    /// </summary>
    public void OnClickWorker()
    {
        List<RoleRecordInRoom> lstAllInfo = new List<RoleRecordInRoom>();
        lstAllInfo.Clear();
        foreach (var item in mInfo.roleinfo)
        {
            lstAllInfo.Add(item);
        }
        RoleRecordInRoom mRole = GetWorker(lstAllInfo);
        if (mRole == null || mRole.roleid == 0)
        {
            return;
        }
        UIAnalysis mAnalysis = UIFormManager.OpenForm<UIAnalysis>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER);
        if (mAnalysis != null)
        {
            mAnalysis.ClearData();
            UIWaitBlock.ShowUI(StringUtility.Localize(20000125, "获取信息中..."), 8.0f);
            NetUtility.Send(new GetOtherInfo_Req() { roleid = mRole.roleid });
        }
    }

    /// <summary>
    /// Both title handlers check activeInHierarchy, so repeated clicks only change the panel when
    /// its state differs.
    /// </summary>
    public void OnClickOpenTitle()
    {
        if (goTitle)
        {
            if (!goTitle.activeInHierarchy)
            {
                goTitle.SetActive(true);
            }
        }
    }

    public void OnClickCloseTitle()
    {
        if (goTitle)
        {
            if (goTitle.activeInHierarchy)
            {
                goTitle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Closes the title panel before capturing the row table. The capture runs with 640.0f as its
    /// size argument and delivers the image bytes to GetBytesCallBack.
    /// </summary>
    public void OnClickShare()
    {
        OnClickCloseTitle();
        ScreenShotUtility.ScreenShotToBytes(grPreab, GetBytesCallBack,640.0f);
    }
    /// <summary>
    /// Passes the captured bytes to the share window as a picture, together with a localized title
    /// and this form's name.
    /// </summary>
    public void GetBytesCallBack(byte[] btyes)
    {
        UIShare.OpenShareWnd(SHARE_TYPE.ST_PIC, StringUtility.Localize(50070021, "德友圈-战局详细"), string.Empty, "http://www.sharesite.example", btyes, "UIStatistics");
    }
}
