/*
 * Shows and edits a club's achievement-point rules, one formula per small-blind level, with a
 * slider to pick the level. Init runs OnUIShow, which snapshots layout positions, builds eight
 * rule rows and one cursor per configured blind, then asks the server for the club's formulas.
 * OnGetClubAchievementCalcFormula fills TempCalcFormulaLst, keyed by small blind. Moving the
 * slider goes through SetRoomInfo and RefreshBBCalcFormula, which store the formula being edited
 * and load the new level's formula into TempCalcFormula and the rows. BtnSet toggles edit mode; on
 * leaving it, it sends every stored formula with the introduction, drops all-zero ones, and
 * ShowBBSet lays the panel out again.
 */
using System;
using System.Collections.Generic;
using Protocol = GameProtocol;
using UnityEngine;

public class UIHonorRule : UIForm
{
    /// <summary>
    /// Small blind of the selected level; set from the config and from the slider, and used as the
    /// key into TempCalcFormulaLst.
    /// </summary>
    private int mSB = 1;
    /// <summary>
    /// Number of blind levels, which is also the slider's step count; replaced from ConfBlindSet in
    /// OnUIShow.
    /// </summary>
    private int mCfgNum = 8;
    /// <summary>
    /// Small blinds by level index, replaced from ConfBlindSet in OnUIShow; slider step i maps to
    /// element i.
    /// </summary>
    private int[] mListBlinds = { 1, 2, 5, 10, 20, 25, 50, 100, 500 };
    /// <summary>
    /// Bet config of the level last shown by RefreshBBCalcFormula; its big blind fills the label
    /// and seeds new formulas.
    /// </summary>
    private CfgDef.CFG_BetSet mRoomSetConf;


    //-----------------俱乐部规则----------------
    //容器
    public GameObject goHonorPanel;
    //列表项
    public GameObject goHonorInfo;
    /// <summary>
    /// Repositioned after the rule rows and the cursor items change.
    /// </summary>
    public UIGrid Grid;

    //数据源
    string[,] HonorInfo_Arr;

    //规则项列表
    List<CfgDef.HonorRule> HonorRuleLst = new List<CfgDef.HonorRule>();

    /// <summary>
    /// Row components in creation order, one per HonorRuleLst entry; UpdateItemObject finds rows by
    /// rule_id.
    /// </summary>
    List<UIHonorRuleItem> HonorItemLst = new List<UIHonorRuleItem>();
    //规则对象列表
    public Dictionary<int, Protocol.ClubAchievementCalcFormula> TempCalcFormulaLst = new Dictionary<int, Protocol.ClubAchievementCalcFormula>();


    /// <summary>
    /// Introduction text last loaded or sent; empty means no introduction.
    /// </summary>
    string strIntroduce = string.Empty;


    //打开关闭读取
    bool isOpenSet = false;

    //设置
    public UILabel ulSet;

    /// <summary>
    /// Formula of the selected level. When the level has a stored entry, this is the same object as
    /// the dictionary value, so changes to it show there at once; otherwise it is a fresh object
    /// that is stored only once it holds a positive count.
    /// </summary>
    public Protocol.ClubAchievementCalcFormula TempCalcFormula;


    //盲注列表
    public UISlider Sd_BB;
    /// <summary>
    /// Layout baselines captured in OnUIShow; ShowBBSet restores them before adding its 28-unit
    /// shifts, so repeated calls do not pile up offsets.
    /// </summary>
    private Vector3 sd_BB_PosVec;
    public UILabel ul_BB_MS;
    private Vector3 ul_BB_MS_PosVec;
    public UILabel Ul_BB;
    /// <summary>
    /// Small blinds that have a stored formula, sorted ascending by SeekMinBB; drives label colour
    /// and cursor highlighting.
    /// </summary>
    List<int> BrowseBlindsList = new List<int>();
    public GameObject goRangePrompt;
    private Vector3 goRangePrompt_PosVec;
    public GameObject goBB;
    private Vector3 goBB_PosVec;
    public UILabel ulBBPrompt;
    private Vector3 goBBPrompt_PosVec;
    public GameObject goNone;
    private Vector3 goNone_PosVec;
    public UIInput ui_Introduce;
    private Vector3 goIntroduce_PosVec;
    public UISprite us_IntroduceBg;
    private int usIntroduceBg_Height;
    //盲注介绍
    public GameObject goCursorPanel;
    public GameObject goCursorInfo;
    /// <summary>
    /// Cursor items, one per blind level, in mListBlinds order.
    /// </summary>
    public List<UIHonorRuleCursorItem> CursorLst = new List<UIHonorRuleCursorItem>();
    //俱乐部
    int m_Club_Id;
    /// <summary>
    /// ui_type 0 shows the Set button only to the club founder; 1 always hides it. OnUIShow sets it
    /// from founder status first, so the type 1 choice holds.
    /// </summary>
    public void Init(int ui_type, int tClub_id)
    {
		// OnUIShow must run before anything else here, since it caches layout positions and builds
		// the rows that the server reply will fill.
		OnUIShow ();
        if (0 == ui_type)
        {
            ulSet.gameObject.SetActive(AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() ? true : false);
        }
        else if (1 == ui_type)
        {
            ulSet.gameObject.SetActive(false);  
        }
        m_Club_Id = tClub_id;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8.0f, true, false, true);
		// The reply reaches OnGetClubAchievementCalcFormula, which checks its club_id against the
		// m_Club_Id set just above.
		NetUtility.Send<Protocol.GetClubAchievementCalcFormula_Req>(new Protocol.GetClubAchievementCalcFormula_Req{ club_id = m_Club_Id});
	}

    void OnUIShow()
    {
        sd_BB_PosVec = Sd_BB.gameObject.transform.localPosition;
        ul_BB_MS_PosVec = ul_BB_MS.gameObject.transform.localPosition;
        goRangePrompt_PosVec = goRangePrompt.transform.localPosition;
        goBB_PosVec = goBB.transform.localPosition;
        goBBPrompt_PosVec = ulBBPrompt.gameObject.transform.localPosition;
        goNone_PosVec = goNone.transform.localPosition;
        goIntroduce_PosVec = ui_Introduce.gameObject.transform.localPosition;
        usIntroduceBg_Height = us_IntroduceBg.height;
        // Row order fixes the index mapping in UpdateShowData: 0 hands, 1 tyrant, 2 bigfish, 3
        // shark, 4 worker, 5 four of a kind, 6 straight, 7 royal. Column 0 is the icon name and
        // column 1 is the rule text.
        HonorInfo_Arr = new string[8,2] {
            { "honur_type_hands", StringUtility.Localize(30040006, "[878787]俱乐部\n每玩[-][53bfe2]{0}[-][878787]手牌[-]") },
            { "honur_type_rich", StringUtility.Localize(30040007, "[878787]获得[-][c8c8c8]土豪[-][878787]称号1次[-]") },
            { "honur_type_fish", StringUtility.Localize(30040008, "[878787]获得[-][c8c8c8]大鱼[-][878787]称号1次[-]") },
            { "honur_type_shark", StringUtility.Localize(30040009, "[878787]获得[-][c8c8c8]鲨鱼[-][878787]称号1次[-]") },
            { "honur_type_worker", StringUtility.Localize(30040010, "[878787]获得[-][c8c8c8]劳模[-][878787]称号1次[-]") },
            { "honur_type_four", StringUtility.Localize(30040011, "[878787]获得[-][c8c8c8]金刚[-][878787]手牌1次[-]") },
            { "honur_type_straight", StringUtility.Localize(30040012, "[878787]获得[-][c8c8c8]同花顺[-]\n[878787]手牌1次[-]") },
            { "honur_type_royal", StringUtility.Localize(30040013, "[878787]获得[-][c8c8c8]皇家同花顺[-]\n[878787]手牌1次[-]") }
        };
        for (int i = 0; i < HonorInfo_Arr.GetLength(0); i++)
        {
            CfgDef.HonorRule rule = new CfgDef.HonorRule();
            rule.rule_id = i;
            // Placeholder of 100 hands until UpdateShowData copies in the formula's hands value.
            rule.Hand_Num = 100;
            rule.strIconName = HonorInfo_Arr[i, 0];
            rule.strRule = HonorInfo_Arr[i, 1];
            HonorRuleLst.Add(rule);
        }
        //获取沙漏表的级数
        mCfgNum = Singleton<ConfBlindSet>.Instance.GetConfNum();
        // With no levels, the form closes and OnUIShow stops before the grids, slider and Set
        // button are set up.
        if (mCfgNum == 0)
        {
            OnClose();
            LogMgr.Log(128u, "cfg_bet not have data");
            return;
        }

        //记录盲注级数级数
        mListBlinds = Singleton<ConfBlindSet>.Instance.GetAllSmallBet();
        mSB = mListBlinds[0];
        //设置滑动条的步长
        if (Sd_BB)
        {
            // One step per level, so step i sits at value i/(mCfgNum-1); with 9 levels, step 2 is
            // 0.25.
            Sd_BB.numberOfSteps = mCfgNum;
        }
        // The slider starts at the first level.
        Sd_BB.value = 0.0f;
        OnShowGrid();
        OnShowCursorGrid();
        ulSet.gameObject.SetActive(AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() ? true : false);
        // The form starts in view mode.
        isOpenSet = false;
        SetP_R_IsOpen(isOpenSet);
        ShowBBSet();
    }

    public void OnShowGrid()
    {
        if (goHonorInfo)
        {
            // The template is hidden, so only its clones appear as rows.
            goHonorInfo.SetActive(false);
        }
        foreach (CfgDef.HonorRule rule in HonorRuleLst)
        {
            AddItemObject(rule);
        }
        //重新定位
        Grid.Reposition();
    }
    public void UpdateShowGrid()
    {
        foreach (CfgDef.HonorRule rule in HonorRuleLst)
        {
            UpdateItemObject(rule);
        }
        //重新定位
        Grid.Reposition();
    }

    public void AddItemObject(CfgDef.HonorRule rule)
    {
        // Setting parent keeps the clone's world position, so local position, rotation and scale
        // are reset to seat it in the panel.
        GameObject go = GameObject.Instantiate(goHonorInfo);
        go.transform.parent = goHonorPanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        UIHonorRuleItem item = go.GetComponent<UIHonorRuleItem>();
        if (item)
        {
            item.init(rule);
        }
        go.SetActive(true);
        HonorItemLst.Add(item);
    }

    public void UpdateItemObject(CfgDef.HonorRule rule)
    {
        foreach (UIHonorRuleItem item in HonorItemLst)
        {
            // Every row with a matching rule_id is re-initialised from the updated rule.
            if (item.m_Rule.rule_id == rule.rule_id)
            {
                item.init(rule);
            }
        }
    }

    public void OnShowCursorGrid()
    {
        if (goCursorInfo)
        {
            goCursorInfo.SetActive(false);
        }
        // One cursor per blind level, in the same order as the slider steps.
        foreach (int BB in mListBlinds)
        {
            AddCursorItemObject(BB);
        }
        Grid.Reposition();
    }
    public void UpdateCursorShowGrid()
    {
        // Each cursor is reset to grey, then turned gold if its blind has a stored formula in
        // BrowseBlindsList.
        foreach (UIHonorRuleCursorItem item in CursorLst)
        {
            item.SetColor(new Color(200.0f / 255.0f, 200.0f / 255.0f, 200.0f / 255.0f));
            foreach (int BB in BrowseBlindsList)
            {
                if (item.m_BB == BB)
                {
                    item.SetColor(new Color(255.0f / 255.0f, 220.0f / 255.0f, 104.0f / 255.0f));
                }
            }
        }
        Grid.Reposition();
    }
    public void AddCursorItemObject(int bb)
    {
        GameObject go = GameObject.Instantiate(goCursorInfo);
        go.transform.parent = goCursorPanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        UIHonorRuleCursorItem item = go.GetComponent<UIHonorRuleCursorItem>();
        if (item)
        {
            item.init(bb);
        }
        go.SetActive(true);
        CursorLst.Add(item);
    }
    public void UpdateCursorItemObject(Color color)
    {

    }

    //是否是可设置状态
    public void SetP_R_IsOpen(bool isOpen)
    {
        // In edit mode the button shows the finish label, and the introduction input and its
        // collider accept input; only rows active in the hierarchy receive the mode.
        ulSet.text = isOpen ? StringUtility.Localize(30030010, "完成") : StringUtility.Localize(30040003, "设置");
        //介绍文本框
        ui_Introduce.enabled = isOpen;
        BoxCollider bc = ui_Introduce.gameObject.GetComponent<BoxCollider>();
        if (bc)
        {
            bc.enabled = isOpen;
        }
        foreach (UIHonorRuleItem item in HonorItemLst)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.SetIsOpen(isOpen);
            }
        }
    }

    //设置
    public void BtnSet()
    {
        // Leaving edit mode is refused while the introduction fails the word filter or is longer
        // than 120 bytes by StringUtility.LengthOfByte; the form then stays editable.
        if (isOpenSet)
        {
            if(Singleton<WordFilterMgr>.Instance.IsFilted(ui_Introduce.value))
            {
                HUDInfo.ShowErrorMsg(StringUtility.Localize(20000317, "介绍有非法字符,请检查后重新输入"));
                return;
            }
            if (StringUtility.LengthOfByte(ui_Introduce.value) > 120)
            {
                UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"),
                                   StringUtility.Localize(30030006, "介绍超长"), null, null);
                return;
            }
        }
        // Toggles the mode; the branches below act on the new value.
        isOpenSet = isOpenSet ? false : true;
        SetP_R_IsOpen(isOpenSet);
        // Leaving edit mode: commit the selected level, send everything, then prune.
        if (!isOpenSet)
        {
            //是否含有当前初始化时辅助寄存对象
            if (TempCalcFormulaLst.ContainsKey(TempCalcFormula.sb))
            {
                // An existing entry is replaced even if every count is now zero, so a level
                // cleared to zero is still sent below before it is pruned.
                TempCalcFormulaLst[TempCalcFormula.sb] = TempCalcFormula;
            }
            else
            {
                //当前初始化时辅助寄存对象没有的话
                //当前初始化时辅助寄存对象里面数据不为空的话
                if (TempCalcFormula.hand_achievements > 0 ||
                    TempCalcFormula.shark_achievements > 0 ||
                    TempCalcFormula.bigfish_achievements > 0 ||
                    TempCalcFormula.tyrant_achievements > 0 ||
                    TempCalcFormula.worker_achievements > 0 ||
                    TempCalcFormula.four_kind_achievements > 0 ||
                    TempCalcFormula.straight_achievements > 0 ||
                    TempCalcFormula.royal_achievements > 0)
                {
                    // A new level is stored only if at least one count is positive, so a new level
                    // whose counts are all zero is neither stored nor sent.
                    TempCalcFormulaLst.Add(TempCalcFormula.sb, TempCalcFormula);
                }
            }
            strIntroduce = ui_Introduce.value;
            // The placeholder hint and an empty value both count as no introduction: an empty text
            // is sent, and the field shows the "not filled" label.
            if (strIntroduce.Equals(StringUtility.Localize(30040036, "最多60个字")) || string.IsNullOrEmpty(strIntroduce))
            {
                strIntroduce = string.Empty;
                ui_Introduce.value = StringUtility.Localize(30040067, "未填写介绍");
            }
            UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."),
                               8.0f,
                               true,
                               false,
                               true);
            //发送消息
            Protocol.ModifyClubAchievementCalcFormula_Req req = new Protocol.ModifyClubAchievementCalcFormula_Req();
            req.club_id = m_Club_Id;
            // Every stored formula goes out, including all-zero ones, because pruning happens only
            // after sending.
            foreach (KeyValuePair<int, Protocol.ClubAchievementCalcFormula> kvp in TempCalcFormulaLst)
            {
                req.infos.Add(kvp.Value);
            }
            req.intro = strIntroduce;
            NetUtility.Send<Protocol.ModifyClubAchievementCalcFormula_Req>(req);
            //清除无用的对象
            if (TempCalcFormulaLst.Count > 0)
            {
                // Keys are copied first because removing from a Dictionary while enumerating it
                // throws.
                List<int> keyList = new List<int>(TempCalcFormulaLst.Keys);
                foreach (int key in keyList)
                {
                    //不要的对象从字典中移除
                    if (TempCalcFormulaLst[key].hand_achievements <= 0 &&
                        TempCalcFormulaLst[key].shark_achievements <= 0 &&
                        TempCalcFormulaLst[key].bigfish_achievements <= 0 &&
                        TempCalcFormulaLst[key].tyrant_achievements <= 0 &&
                        TempCalcFormulaLst[key].worker_achievements <= 0 &&
                        TempCalcFormulaLst[key].four_kind_achievements <= 0 &&
                        TempCalcFormulaLst[key].straight_achievements <= 0 &&
                        TempCalcFormulaLst[key].royal_achievements <= 0)
                    {
                        // Afterwards only levels with some positive count remain, so
                        // BrowseBlindsList and the view list only those.
                        TempCalcFormulaLst.Remove(key);
                    }
                }
            }
            // Rebuilds the level list, moves the slider and reloads the current formula from what
            // remains.
            SeekMinBB();
        }
        else
        {
            // Entering edit mode: the slider jumps to the smallest stored level, or to the first
            // level when none is stored, and OnBetValueChange loads that level's formula.
            if (BrowseBlindsList.Count > 0)
            {
                for (int i = 0; i < mListBlinds.Length; i++)
                {
                    if (BrowseBlindsList[0] == mListBlinds[i])
                    {
                        Sd_BB.value = (i * 1.0f) / ((mCfgNum - 1) * (1.0f));
                        OnBetValueChange();
                        break;
                    }
                }
            }
            else
            {
                Sd_BB.value = 0.0f;
                OnBetValueChange();
            }
            // While editing, an empty introduction shows the length hint in the input.
            if (string.IsNullOrEmpty(strIntroduce))
            {
                ui_Introduce.value = StringUtility.Localize(30040036, "最多60个字");
            }
        }
        ShowBBSet();
    }

    public void ShowBBSet()
    {
        // Everything starts hidden, at its cached position and height, so each layout below is
        // computed from the same baseline.
        goRangePrompt.SetActive(false);
        goBB.SetActive(false);
        ulBBPrompt.gameObject.SetActive(false);
        Sd_BB.gameObject.SetActive(false);
        goNone.SetActive(false);
        Sd_BB.gameObject.transform.localPosition = sd_BB_PosVec;
        ul_BB_MS.gameObject.transform.localPosition = ul_BB_MS_PosVec;
        goRangePrompt.transform.localPosition = goRangePrompt_PosVec;
        goBB.transform.localPosition = goBB_PosVec;
        ulBBPrompt.gameObject.transform.localPosition = goBBPrompt_PosVec;
        goNone.transform.localPosition = goNone_PosVec;
        ui_Introduce.gameObject.transform.localPosition = goIntroduce_PosVec;
        us_IntroduceBg.height = usIntroduceBg_Height;
        ulBBPrompt.text = StringUtility.Localize(30040004, "（各级别需单独设置）");
        //根据刚才的中的长度来对“/”的位置进行重新对齐
        Ul_BB.gameObject.transform.localPosition = new Vector3(ul_BB_MS.gameObject.transform.localPosition.x + ul_BB_MS.width + 10.0f,
                                                               Ul_BB.gameObject.transform.localPosition.y,
                                                               Ul_BB.gameObject.transform.localPosition.z);
        //根据刚才的中的长度来对“各级别需单独设置”的位置进行重新对齐
        ulBBPrompt.gameObject.transform.localPosition = new Vector3(ul_BB_MS.gameObject.transform.localPosition.x + ul_BB_MS.width + Ul_BB.width + 20.0f,
                                                                    ulBBPrompt.gameObject.transform.localPosition.y,
                                                                    ulBBPrompt.gameObject.transform.localPosition.z);
        //开启状态时 显示寄存器
        if (AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() && isOpenSet)
        {
            // Only the founder in edit mode sees the range prompt, the per-level hint and the
            // slider.
            goRangePrompt.SetActive(true);
            goBB.SetActive(true);
            ulBBPrompt.gameObject.SetActive(true);
            Sd_BB.gameObject.SetActive(true);
        }
        else
        {
            //关闭状态时
            //该情况下沙漏表必须整体下移，并且说明框左上角的文本提示必须隐藏
            if (TempCalcFormulaLst.Count <= 0)
            {
                // No stored formula: only the empty notice shows, raised 28 units.
                goNone.SetActive(true);
                Vector3 nonePos = goNone.transform.localPosition;
                nonePos.y = nonePos.y + 28.0f;
                goNone.transform.localPosition = nonePos;
            }
            else if (TempCalcFormulaLst.Count == 1)
            {
                // A single level needs no slider, and the two blind labels are centred as a pair.
                // With widths 80 and 100, len is 210; the first label goes to x -105 and the
                // second to -105+80+10 = -15.
                goBB.SetActive(true);
                ulBBPrompt.gameObject.SetActive(false);
                ulBBPrompt.text = string.Empty;
                int len = ul_BB_MS.width + Ul_BB.width + 30;
                ul_BB_MS.transform.localPosition = new Vector3(-len / 2, ul_BB_MS.transform.localPosition.y, ul_BB_MS.transform.localPosition.z);
                Ul_BB.transform.localPosition = new Vector3(ul_BB_MS.transform.localPosition.x + ul_BB_MS.width + 10.0f, Ul_BB.transform.localPosition.y, Ul_BB.transform.localPosition.z);
            }
            else
            {
                // Several levels: the blind label and the slider show, both raised 28 units.
                goBB.SetActive(true);
                Sd_BB.gameObject.SetActive(true);
                Vector3 bbPos = goBB.transform.localPosition;
                bbPos.y = bbPos.y + 28.0f;
                goBB.transform.localPosition = bbPos;
                Vector3 sliderPos = Sd_BB.gameObject.transform.localPosition;
                sliderPos.y = sliderPos.y + 28.0f;
                Sd_BB.gameObject.transform.localPosition = sliderPos;
            }
            // In every view-mode case, the introduction moves up 28 units and its background grows
            // by 28.
            Vector3 introducePos = ui_Introduce.gameObject.transform.localPosition;
            introducePos.y = introducePos.y + 28.0f;
            ui_Introduce.gameObject.transform.localPosition = introducePos;
            us_IntroduceBg.height = us_IntroduceBg.height + 28;
        }
    }

    protected override void _OnHide()
    {
        base._OnHide();
    }

    /// <summary>
    /// Called after code sets Sd_BB.value, so the shown level follows the slider.
    /// </summary>
    public void OnBetValueChange()
    {
        SetRoomInfo(Sd_BB.value);
    }

    void SetRoomInfo(float val)
    {
        // First stores the formula of the level being left, under the same rule as BtnSet, so its
        // changes survive a level change.
        if (TempCalcFormula != null)
        {
            //是否含有当前初始化时辅助寄存对象
            if (TempCalcFormulaLst.ContainsKey(TempCalcFormula.sb))
            {
                TempCalcFormulaLst[TempCalcFormula.sb] = TempCalcFormula;
            }
            else
            {
                //当前初始化时辅助寄存对象没有的话
                //当前初始化时辅助寄存对象里面数据不为空的话
                if (TempCalcFormula.hand_achievements > 0 ||
                    TempCalcFormula.shark_achievements > 0 ||
                    TempCalcFormula.bigfish_achievements > 0 ||
                    TempCalcFormula.tyrant_achievements > 0 ||
                    TempCalcFormula.worker_achievements > 0 ||
                    TempCalcFormula.four_kind_achievements > 0 ||
                    TempCalcFormula.straight_achievements > 0 ||
                    TempCalcFormula.royal_achievements > 0)
                {
                    TempCalcFormulaLst.Add(TempCalcFormula.sb, TempCalcFormula);
                }
            }
        }
        // Maps the slider value back to a level index. With 9 levels, 0.375 matches i = 3 and mSB
        // becomes mListBlinds[3]; a value that matches no step leaves mSB unchanged.
        for (int i = 0; i < mCfgNum; i++)
        {
            float tmpF = (i * 1.0f) / ((mCfgNum - 1) * (1.0f));
            //浮点数不能直接比较
            if (Mathf.Abs(val - tmpF) < 0.00001f)
            {
                mSB = mListBlinds[i];
                break;
            }
        }
        RefreshBBCalcFormula(mSB);
    }

    void RefreshBBCalcFormula(int tSB)
    {
        mRoomSetConf = Singleton<ConfBlindSet>.Instance.GetBetConfBySmallBet(tSB);
        if (Ul_BB)
        {
            // The label reads small blind/big blind in currency form, with the big blind taken
            // from the config.
            Ul_BB.text = StringUtility.ToCurrency(tSB) + "/" + StringUtility.ToCurrency(mRoomSetConf.m_BigBlind);
        }
        // In view mode, the label is gold when this level has a stored formula and grey with a
        // not-set notice otherwise; in edit mode, it is gold with the per-level hint.
        if (!isOpenSet)
        {
            //成就点是否设置过(如果是 文字隐藏 如果不是 需要提示)
            bool isExist = false;
            foreach (int i in BrowseBlindsList)
            {
                if (i == tSB)
                {
                    isExist = true;
                }
            }
            if (isExist)
            {
                ulBBPrompt.gameObject.SetActive(false);
                Ul_BB.color = new Color(255.0f / 255.0f, 220.0f / 255.0f, 104.0f / 255.0f);
            }
            else
            {
                ulBBPrompt.gameObject.SetActive(true);
                ulBBPrompt.text = StringUtility.Localize(30040005, "（该盲注级别未设置成就点）");
                Ul_BB.color = new Color(135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f);
            }
        }
        else
        {
            ulBBPrompt.text = StringUtility.Localize(30040004, "（各级别需单独设置）");
            Ul_BB.color = new Color(255.0f / 255.0f, 220.0f / 255.0f, 104.0f / 255.0f);
        }
        //根据刚才的中的长度来对“/”的位置进行重新对齐
        Ul_BB.gameObject.transform.localPosition = new Vector3(ul_BB_MS.gameObject.transform.localPosition.x + ul_BB_MS.width + 10.0f,
                                                               Ul_BB.gameObject.transform.localPosition.y,
                                                               Ul_BB.gameObject.transform.localPosition.z);
        //根据刚才的中的长度来对“各级别需单独设置”的位置进行重新对齐
        ulBBPrompt.gameObject.transform.localPosition = new Vector3(ul_BB_MS.gameObject.transform.localPosition.x + ul_BB_MS.width + Ul_BB.width + 20.0f,
                                                                    ulBBPrompt.gameObject.transform.localPosition.y,
                                                                    ulBBPrompt.gameObject.transform.localPosition.z);
        // Loads the stored formula by reference, or starts a fresh one with this level's blinds
        // and 100 hands; SetRoomInfo or BtnSet store it later only if a count becomes positive.
        if (TempCalcFormulaLst.ContainsKey(tSB))
        {
            TempCalcFormula = TempCalcFormulaLst[tSB];
        }
        else
        {
            TempCalcFormula = null;
            TempCalcFormula = new Protocol.ClubAchievementCalcFormula();
            TempCalcFormula.sb = tSB;
            TempCalcFormula.bb = mRoomSetConf.m_BigBlind;
            TempCalcFormula.hands = 100;
        }
        UpdateShowData();
    }

    void UpdateShowData()
    {
        // Copies the formula into the eight rows using the index order fixed in OnUIShow; with
        // fewer rows, only the grid refresh runs.
        if (HonorRuleLst != null && HonorRuleLst.Count >= 8)
        {
            HonorRuleLst[0].Hand_Num = TempCalcFormula.hands;
            HonorRuleLst[0].Honor_Num = TempCalcFormula.hand_achievements;
            HonorRuleLst[1].Honor_Num = TempCalcFormula.tyrant_achievements;
            HonorRuleLst[2].Honor_Num = TempCalcFormula.bigfish_achievements;
            HonorRuleLst[3].Honor_Num = TempCalcFormula.shark_achievements;
            HonorRuleLst[4].Honor_Num = TempCalcFormula.worker_achievements;
            HonorRuleLst[5].Honor_Num = TempCalcFormula.four_kind_achievements;
            HonorRuleLst[6].Honor_Num = TempCalcFormula.straight_achievements;
            HonorRuleLst[7].Honor_Num = TempCalcFormula.royal_achievements;
        }
        UpdateShowGrid();
    }

    void SeekMinBB()
    {
        // Rebuilds BrowseBlindsList from the stored keys, sorted ascending, and selects the
        // smallest one.
        BrowseBlindsList.Clear();
        if (TempCalcFormulaLst.Count > 0)
        {
            foreach (KeyValuePair<int, Protocol.ClubAchievementCalcFormula> kvp in TempCalcFormulaLst)
            {
                BrowseBlindsList.Add(kvp.Key);
            }
            BrowseBlindsList.Sort(CompareTo);
            // With several levels, the slider moves to the smallest one and loads it, and
            // OnBetValueChange runs once more after the loop with the same slider value. With one
            // level, that level is loaded directly without touching the slider. With none, only
            // the cursor colours reset.
            if (TempCalcFormulaLst.Count > 1)
            {
                for (int i = 0; i < mListBlinds.Length; i++)
                {
                    if (BrowseBlindsList[0] == mListBlinds[i])
                    {
                        Sd_BB.value = (i * 1.0f) / ((mCfgNum - 1) * (1.0f));
                        OnBetValueChange();
                        break;
                    }
                }
                OnBetValueChange();
            }
            else
            {
                RefreshBBCalcFormula(BrowseBlindsList[0]);
            }
        }
        UpdateCursorShowGrid();
    }
    /// <summary>
    /// Ascending comparison for List.Sort, returning -1, 0 or 1.
    /// </summary>
    public int CompareTo(int sb, int sb1)
    {
        int i;
        if (sb == sb1)
        { i = 0; }
        else if (sb > sb1)
        { i = 1; }
        else
        { i = -1; }
        return i;
    }

    public void OnGetClubAchievementCalcFormula(Protocol.GetClubAchievementCalcFormula_Res res)
    {
        // Replies for another club are ignored.
        if (res.club_id == m_Club_Id)
        {
            // Server data replaces all local formulas; two entries with the same sb would make
            // Dictionary.Add throw.
            TempCalcFormulaLst.Clear();
            foreach (Protocol.ClubAchievementCalcFormula item in res.infos)
            {
                TempCalcFormulaLst.Add(item.sb, item);
            }
            ui_Introduce.value = res.intro;
            strIntroduce = ui_Introduce.value;
            SeekMinBB();
            ShowBBSet();
            // An empty introduction stays empty in strIntroduce while the input shows the
            // not-filled label.
            if (string.IsNullOrEmpty(strIntroduce))
            {
                ui_Introduce.value = StringUtility.Localize(30040067, "未填写介绍");
            }
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, the Escape key acts as the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                btnBack();
            }
        }

        //增加滑动退出
        if (UICamera.IsPressed(Sd_BB.gameObject) == false)
        {
            // A pending gesture closes the form only while the slider is not pressed, so dragging
            // the slider does not count as a swipe back; clearing the flag makes it act once.
            UISystem UI = (UISystem)(FindObjectOfType(typeof(UISystem)));
            if (UI && UI.isGesture)
            {
                UI.isGesture = false;
                btnBack();
            }
        }
    }

    public override void OnClose()
    {
        // Slides out to the right and marks the form for destruction before the base close runs.
        mDirection = ShowHideDirection.right_out;
        isDestroy = true;
        base.OnClose();
    }

    public void btnBack()
    {
        //增加判断，小弹窗出现时关闭按钮无响应，对手机返回按钮处理
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed())
        {
            // Back is ignored while a message box or the wait block is shown.
            return;
        }

        OnClose();
    }
}
