/*
 * Shows a club's honor board. OnShowAchievementData builds AllMemList from the member list and
 * each member's achievement record and hands it to uiHonorList; RefreshAchievementShow later
 * updates only the honor counts. Update polls the search box each frame and, on a change,
 * NameSeanch swaps the full list for a filtered one in a second drag panel. Founders get the More
 * menu with rule and clear actions, while other members see the explanation text. The auto-review
 * toggle writes the club's achi_switch locally and to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol;

public class UIHonor : UIForm
{
    public UIHonorList uiHonorList;
    public UIHonorListSearch uiHonorListSearch;
    public GameObject Drag; //drag panel     
    public GameObject SearchDrag;
    /// <summary>
    /// AllMemList holds all members; SearchMemList is the filtered subset, rebuilt on every change
    /// to the search text.
    /// </summary>
    List<CfgDef.ClubHonorInfo> SearchMemList = new List<CfgDef.ClubHonorInfo>();
    List<CfgDef.ClubHonorInfo> AllMemList = new List<CfgDef.ClubHonorInfo>();
    string sOldInputContent;
    public UIInput uin_Search = null;
    bool isInSearchState = false;


    public UILabel							ul_Name;			    // 俱乐部名字
    public UILabel							ul_StartTime;			// 俱乐部荣誉榜的统计起始时间
    public UILabel							ul_Illustrate;			// 说明文字
    public UISprite							us_More;				// 更多按钮sprite 
    public GameObject						goMore;					// 详情按键
    public GameObject						goClear;				// 俱乐部荣誉榜清空按键
    private int								StartTime;				// 起始时间
    public UIToggle                         tgCheckSwitch = null;   // 自动审核开关
    /// <summary>
    /// Each show starts in full-list mode with sOldInputContent emptied, so any search text left in
    /// the box is applied again by the next Update.
    /// </summary>
    protected override void _OnShow()
    {
        Drag.SetActive(true);
        SearchDrag.SetActive(false);
        sOldInputContent = string.Empty;
        isInSearchState = false;
		if (uiHonorList.prefab)
		{
			uiHonorList.prefab.SetActive(false);
		}

		CloseMore ();
		CloseClear ();

		// The More button is for the founder only; the explanation label is shown in exactly the
		// opposite case.
		us_More.gameObject.SetActive (AvatarUtility.GetPlayerID () == ClubUtility.GetClubFounderID () ? true : false);
		ul_Illustrate.gameObject.SetActive (AvatarUtility.GetPlayerID () == ClubUtility.GetClubFounderID () ? false : true);
        GameProtocol.ClubBaseInfo clubInfo = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (clubInfo != null)
        {
            tgCheckSwitch.value = clubInfo.achi_switch == 1;
        }
    }
    /// <summary>
    /// While AllMemList is still empty this changes nothing.
    /// </summary>
    public void OnEnable()
    {
        // 刷新界面
        RefreshAchievementShow();
    }
	public void OnShowAchievementData()
	{
		// Rebuilt from scratch on each call; members without an achievement record keep the
		// default hands and honor values.
		AllMemList.Clear ();
		Dictionary<int, GameProtocol.RoleInfoInClub> claMemList = ClubManager.Instance.GetClubMemberList (ClubUtility.SelectClubID);
		if (null != claMemList)
		{
			foreach (var v in claMemList)
			{
				//根据玩家id获取玩家的荣誉信息
				GameProtocol.ClubAchievementInfo maInfo = ClubManager.Instance.GetClubMemberHonor(ClubUtility.SelectClubID, v.Key);
				CfgDef.ClubHonorInfo honorInfo = new CfgDef.ClubHonorInfo ();
				honorInfo.m_id = v.Key;
				honorInfo.m_icon = v.Value.icon_id;
				honorInfo.m_strName = v.Value.role_name;

                if (maInfo != null)
				{
					honorInfo.m_iCurHands = maInfo.hands;
					honorInfo.m_iCurHonorNum = maInfo.achievements;

                    // StartTime takes the value from the last member with a positive start_time
                    // and is not cleared between calls, so an earlier value remains if no member
                    // has one.
                    if (maInfo.start_time > 0)
                    {
                        StartTime = maInfo.start_time;
                    }
				}

				AllMemList.Add (honorInfo);
			}
		}

		if (null != uiHonorList)
		{
			uiHonorList._Show (AllMemList);
		}
		// The name label sits at y 492 when the start-time line is shown and at 480 when it is
		// hidden.
		if (StartTime > 0)
		{
			ul_StartTime.gameObject.SetActive(true);
			// 获取起始时间
			System.DateTime dateTime = Singleton<ServerTime>.Instance.GetDateTimeByTime32(StartTime);
			string date = string.Format(StringUtility.Localize(30030090,"{0:yyyy年MM月dd日}"),dateTime);
            
			ul_StartTime.text = string.Format(StringUtility.Localize(30040002,"{0}开始统计"),date);

			Vector3 pos = ul_Name.gameObject.transform.localPosition;
			pos.y = 492;
			ul_Name.gameObject.transform.localPosition = pos;
		}
		else
		{
			ul_StartTime.gameObject.SetActive(false);
			Vector3 pos = ul_Name.gameObject.transform.localPosition;
			pos.y = 480;
			ul_Name.gameObject.transform.localPosition = pos;
		}
    }
	public void RefreshAchievementShow()
	{
		// Only the honor count is compared and copied, not hands. The list is re-sorted only when
		// at least one count changed, so an unchanged check causes no redraw.
		bool isRefresh = false;
		foreach (var v in AllMemList)
		{
			//根据玩家id获取玩家的荣誉信息
			GameProtocol.ClubAchievementInfo maInfo = ClubManager.Instance.GetClubMemberHonor(ClubUtility.SelectClubID, v.m_id);
            if (maInfo != null && v.m_iCurHonorNum != maInfo.achievements)
			{
				v.m_iCurHonorNum = maInfo.achievements;
				isRefresh = true;
			}
		}

		if (isRefresh && null != uiHonorList)
		{
			uiHonorList.CurSortRefreshList (AllMemList);
		} 
	}

	/// <summary>
	/// 打开更多选项
	/// </summary>
	public void OpenMore()
	{
		goMore.SetActive (true);
	}

	/// <summary>
	/// 关闭更多选项
	/// </summary>
	public void CloseMore()
	{
		goMore.SetActive (false);
	}

	/// <summary>
	/// 打开清空按键
	/// </summary>
	public void OpenClear()
	{
		CloseMore ();
		goClear.SetActive (true);
	}

	/// <summary>
	/// 关闭清空按键
	/// </summary>
	public void CloseClear()
	{
		goClear.SetActive (false);
	}

    /// <summary>
    /// 自动审核开关
    /// </summary>
    public void OnCheckSwich()
    {
        GameProtocol.ClubBaseInfo clubInfo = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
        if (clubInfo != null)
        {
            // The cached club info is updated before the request is sent, so local state shows the
            // new value without waiting for a reply; with no cached club, nothing is sent.
            clubInfo.achi_switch = tgCheckSwitch.value ? 1 : 0;
            NetUtility.Send<GameProtocol.ModifyClubAchi_Req>(new GameProtocol.ModifyClubAchi_Req()
            {
                club_id = ClubUtility.SelectClubID,
                achi_switch = (tgCheckSwitch.value) ? 1 : 0,
            });
        }
    }

    protected override void _OnHide()
    {
        base._OnHide();
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        // Swipe-back is ignored while the search field is pressed.
        if(!UICamera.IsPressed(uin_Search.gameObject))
        {
            UISystem uiS = MonoBehaviour.FindObjectOfType<UISystem>();
            if (uiS != null && uiS.isGesture)
            {
                uiS.isGesture = false;
                btnBack();
            }
        }
        
        // Polling stands in for an input-change event: any text difference, typed or cleared,
        // reruns the search once.
        if (sOldInputContent != uin_Search.value)
        {
            sOldInputContent = uin_Search.value;
            NameSeanch();
        }
    }
    public void NameSeanch()
    {
        isInSearchState = false;
        string content = uin_Search.value;
        // Lower-casing both sides makes the match case-insensitive, so typing "ab" matches a name
        // "Abc" or a remark "xAB". Empty text restores the full list without touching
        // SearchMemList.
        content = content.ToLower ();
        if (string.IsNullOrEmpty(content))
        {
            if (Drag)
            {
                Drag.SetActive(true);
            }
            if (SearchDrag)
            {
                SearchDrag.SetActive(false);
            }
            return;
        }
        SearchMemList.Clear();
        foreach (var v in AllMemList)
        {
            string remarkName = string.Empty;
            // A member also matches through the player's friend remark for them; with no remark
            // the empty string never contains non-empty search text.
            string remark = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(v.m_id);
            if (!string.IsNullOrEmpty(remark))
            {
                remarkName = remark;
            }                                            
            if ((v.m_strName.ToLower ().Contains (content)) || (remarkName.ToLower ().Contains (content)))
            {
                SearchMemList.Add(v);
            }
        }
        isInSearchState = true;
        if (Drag)
        {
            Drag.SetActive(false);
        }
        if (SearchDrag)
        {
            SearchDrag.SetActive(true);
        }
        if (uiHonorListSearch)
        {
            uiHonorListSearch._Show(SearchMemList);           
        }
    }
	/// <summary>
	/// 规则
	/// </summary>
	public void OnClickRule()
	{
		UIHonorRule uiHonorRule = UIFormManager.OpenForm<UIHonorRule>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);
        if(uiHonorRule)
        {
            uiHonorRule.Init(0,ClubUtility.SelectClubID);
        }
		CloseMore ();
	}

	/// <summary>
	/// 清空
	/// </summary>
	public void OnClickClear()
	{
        // Shows a wait block, passing 8f as its time, while the clear request is in flight; the
        // list itself is not cleared here.
        UIWaitBlock.ShowUI(StringUtility.Localize(20000037, "同步操作中..."), 8f, true, false,true);
		NetUtility.Send< GameProtocol.ClubAchievementEmpty_Req>(new GameProtocol.ClubAchievementEmpty_Req()
		{                                                             
			club_id = ClubUtility.SelectClubID,
		},
            -1);

		CloseClear ();
	}

	#region override Close
	public override void OnClose()
	{
		this.mDirection = UIForm.ShowHideDirection.right_out;
		this.isDestroy = true;
		
		base.OnClose();
	}
	#endregion

	
	public void btnBack()
	{
		// Back is ignored while a message box or wait block is up, so the clear wait cannot be
		// closed early.
		if(UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed())
			return;
		
		this.OnClose();
	}
}
