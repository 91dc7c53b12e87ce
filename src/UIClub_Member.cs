/*
 * Drives the club member panel: it shows the selected club's members in a recycled scroll list,
 * sorts them by hands or last login time, filters them by name search, and switches rows into an
 * admin mode for kicking and promoting. UpdateShow copies members from ClubManager into
 * tempClubMemLst, and the base scroll class then calls ResetItemData to bind each visible cell to
 * an entry by index. While the search box holds text, Update triggers NameSeanch, which builds
 * separate, non-recycled rows under SearchPanel. Server replies for kicks and promotions are
 * applied to both row sets so they stay in step with ClubManager.
 */
using UnityEngine;
using System.Collections;
using Cfg;
using System.Collections.Generic;
using GameProtocol;
using Games.GlobeDefine;

//俱乐部公会页面
public class UIClub_Member : NGUIDynamicScrollBase
{
    public GameObject Target;

    public GameObject MemberList;
    public UIGrid MemberGrid;
    public UIScrollBar scroll;
    public UIScrollBar scroll_Search;
    public GameObject NoneInfo;
    public GameObject Drag;
    public GameObject SearchDrag;
    //搜索界面
    public GameObject SearchPanel;
    public UIGrid SearchGrid;
    //搜索信息
    public GameObject SearchInfo;
    public GameObject SearchNone;
    public UILabel ul_Admin;
    private bool isAdmin = false;
    public UILabel ul_Name;
    public UILabel ul_Num;

    private string sOldInputContent = "";

    public UIInput uin_Search;
    //公会列表信息
    private List<RoleInfoInClub> tempClubMemLst = new List<RoleInfoInClub>();
    /// <summary>
    /// Members matched by the last non-empty search, rebuilt from scratch on every input change.
    /// </summary>
    List<RoleInfoInClub> SeachMem = new List<RoleInfoInClub>();
    /// <summary>
    /// Instantiated search rows, kept ordered by their zero-padded numeric names through CompareTo.
    /// </summary>
    List<GameObject> SeachGoList = new List<GameObject>();
    /// <summary>
    /// True only while non-empty search results are showing; btnAdmin and the promotion and kick
    /// handlers use it to decide whether to also touch the search rows.
    /// </summary>
    public bool isInSearchState = false;

    public GameObject goGuide;
    public GameObject goGuide1;

    public UISprite us_Mask;

    /// <summary>
    /// Active ordering; it chooses which header arrow is highlighted and is passed to each cell's
    /// init.
    /// </summary>
    MemSortEnum CurSortType;
    public enum MemSortEnum
    {
        LoginTimeDes = 0,
        LoginTimeAsc = 1,
        ClubHandsDes = 2,
        ClubHandsAsc = 3,
    }

    #region 初始化更新 
    /// <summary>
    /// 刷新大小
    /// </summary>
    /// <param name="_count"></param>
    public void RefreshData(int _count)
    {
        // Hands the row count to the base scroll class, which decides how many recycled cells to
        // bind through ResetItemData.
        DataListCount = _count;
    }

    /// <summary>
    /// 设置存储数据
    /// </summary>
    /// <param name="go"></param>
    /// <param name="index"></param>
    protected override void ResetItemData(GameObject go, int index)
    {
        if (go != null)
        {
            // Pads the index to four digits, for example index 7 becomes "0007", so cell names
            // sort in list order.
            go.name = string.Format("{0:D4}", index);
            UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
            if (objCell)
            {
                // Rank shown is index + 1, so the first member in the current sort order displays
                // as 1.
                objCell.init(tempClubMemLst[index], index + 1, true, CurSortType);

                if (isAdmin)
                {
                    objCell.goOperation.SetActive(isAdmin ? true : false);
                    objCell.ul_TimeText.gameObject.SetActive(isAdmin ? false : true);
                    objCell.ul_Hands.gameObject.SetActive(isAdmin ? false : true);
                    // Founder is checked before manager, so a founder gets the founder controls
                    // even if also listed as a manager; a member who is neither gets no operation
                    // buttons.
                    if (ClubManager.Instance.IsClubFounder(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                    {
                        objCell.FounderAdminShow();
                    }
                    else if (ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                    {
                        objCell.ManagerAdminShow();
                    }
                    else
                    {
                        objCell.goOperation.SetActive(false);
                    }
                }
            }
        }
    }
    #endregion

    #region Update()
    void Update()
    {

     
        // On Android the hardware back key is routed through the same guarded back path as the
        // back button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }

        BaseUpdate();

        // A gesture flag is consumed and treated as back only while the search input is not being
        // pressed, so touching the input does not close the panel.
        if (!UICamera.IsPressed(uin_Search.gameObject))
        {
            //侦听手势
            UISystem uiSystem = GameObject.FindObjectOfType<UISystem>();
            if (uiSystem && uiSystem.isGesture)
            {
                uiSystem.isGesture = false;
                btnBack();
            }
        }




        //当输入改变的时候
        if (sOldInputContent != uin_Search.value)
        {
            sOldInputContent = uin_Search.value;

            //开始搜索
            NameSeanch();

        }
    }
    #endregion
    #region 查询处理
    public void _Show()
    {
        //根据公会列表进行显示
        if (prefab)
        {
            prefab.SetActive(false);
        }
        if (ul_Name)
        {
            ul_Name.text = ClubUtility.GetClubName();
        }

        // Club level config supplies the member cap (m_C1_A) shown after the current count, for
        // example "(12/30)".
        CfgDef.CFG_Shop shopData = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubUtility.GetClubLvl());

        if (shopData != null && ul_Num)
        {
            ul_Num.text = string.Format("({0}/{1})", ClubManager.Instance.GetClubMemberNum(ClubUtility.SelectClubID), shopData.m_C1_A);
        }

        // Names wider than 300 pixels are clamped and shrunk to fit; shorter names keep their
        // natural width so the count can sit right after them.
        if (ul_Name.width > 300)
        {
            ul_Name.overflowMethod = UILabel.Overflow.ShrinkContent;
            ul_Name.width = 300;
        }
        else
        {
            ul_Name.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        ul_Name.ProcessText();

        // Centers name and count as one block with a 5 pixel gap. For example, a name 200 wide and
        // a count 60 wide give maxWidth 265, name x = -132 (integer division truncates) and count
        // x = -132 + 200 = 68.
        int maxWidth = ul_Name.width + ul_Num.width + 5;
        ul_Name.transform.localPosition = new Vector3(-maxWidth / 2, ul_Name.transform.localPosition.y, ul_Name.transform.localPosition.z);
        ul_Num.transform.localPosition = new Vector3(ul_Name.transform.localPosition.x + ul_Name.width, ul_Num.transform.localPosition.y, ul_Num.transform.localPosition.z);




        // Destroys the old cells and nulls m_cellList so that BaseOnEnable, which is only called
        // when the array is null, runs again before the list is refreshed.
        ClearList();
        if (m_cellList == null)
        {
            BaseOnEnable();
        }
        UpdateShow(true);
    }
    /// <summary>
    /// 更新成员列表显示
    /// </summary>
    public void UpdateShow(bool isUpdate = false)
    {
        // Entering this refresh always leaves admin mode and hides the mask, even when no member
        // list is available and the method returns early.
        isAdmin = false;
        ul_Admin.text = StringUtility.Localize(30030011, "管理");
        us_Mask.gameObject.SetActive(false);

        Dictionary<int, RoleInfoInClub> dicClubMem = ClubManager.Instance.GetClubMemberList(ClubUtility.SelectClubID);
        if (dicClubMem == null)
        {
            return;
        }
        // Rebuilt from the manager's dictionary each time, so any earlier sort or local deletion
        // is discarded.
        tempClubMemLst.Clear();
        foreach (KeyValuePair<int, RoleInfoInClub> pair in dicClubMem)
        {
            tempClubMemLst.Add(pair.Value);
        }


        // Each full refresh starts in hands-descending order regardless of the order chosen
        // before.
        CurSortType = MemSortEnum.ClubHandsDes;

        tempClubMemLst.Sort(CompareToHandsDes);

        SetSortUpdate(CurSortType);

    


        // 启用admin按钮
        ul_Admin.gameObject.SetActive((AvatarUtility.GetPlayerID() == ClubUtility.GetClubFounderID() || ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID())) ? true : false);

        ListNoneNoneHeight = 0;

        // With fewer members than m_maxLine visible lines, UIAnim places the empty-space
        // placeholder and returns the height stored in ListNoneNoneHeight; a full list just hides
        // the placeholder.
        if (tempClubMemLst.Count < m_maxLine)
        {
            GameObject _formMgr = GameObject.Find("GameFramework");
            UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
            if (_uiAnim)
            {
                ListNoneNoneHeight = _uiAnim.UpdateNoneObj(tempClubMemLst.Count, MemberGrid, NoneInfo);
            }
        }
        else
        {
            NoneInfo.SetActive(false);
        }

        RefreshData(tempClubMemLst.Count);

        InvokeUpdate(isUpdate);


    }

    //列表刷新 可能因为这个列表切标签后易引起的列表不刷新的情况
    public void InvokeUpdate(bool isUpdate)
    {
        if (isUpdate)
        {
            // Moving the scrollbar to 0 returns the list to its top.
            scroll.value = 0f;
        }
    }

    /// <summary>
    /// Resets the panel to the full-list view and clears the search text and sOldInputContent
    /// together, so Update sees no change and does not rerun the search.
    /// </summary>
    public void InitListShow()
    {
        if (Drag) { Drag.SetActive(true); }

        if (SearchDrag) { SearchDrag.SetActive(false); }

        if (goGuide) { goGuide.SetActive(true); }
        if (goGuide1) { goGuide1.SetActive(false); }

        if (uin_Search) { uin_Search.value = string.Empty; }
        sOldInputContent = string.Empty;
        isInSearchState = false;
    }

    /// <summary>
    /// Re-lays out the already sorted tempClubMemLst without refetching from ClubManager; the sort
    /// handlers call it after reordering.
    /// </summary>
    public void UpdList(bool isTop = true)
    {
        // Scrolling back to the top is optional through isTop and needs the panel to carry a
        // UICustomScrollView.
        if (isTop && panel)
        {
            UICustomScrollView comp = panel.GetComponent<UICustomScrollView>();
            if (comp)
            {
                comp.verticalScrollBar.value = 0;
            }
        }

        ListNoneNoneHeight = 0;

        if (tempClubMemLst.Count < m_maxLine)
        {
            GameObject _formMgr = GameObject.Find("GameFramework");
            UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
            if (_uiAnim)
            {
                ListNoneNoneHeight = _uiAnim.UpdateNoneObj(tempClubMemLst.Count, grid, NoneInfo);
            }
        }
        else
        {
            NoneInfo.SetActive(false);
        }

        RefreshData(tempClubMemLst.Count);
    }
    /// <summary>
    /// Removes entries with the given role id from the local list only; ClubManager is updated
    /// separately by DelMember.
    /// </summary>
    private void DelTempCubMemLst(int role_id)
    {
        for (int i = 0; i < tempClubMemLst.Count; i++)
        {
            if (tempClubMemLst[i].role_id == role_id)
            {
                tempClubMemLst.Remove(tempClubMemLst[i]);
            }
        }
    }
    #endregion

    #region 功能(踢人，成为管理员）
    public void DelMember(int role_id)
    {
        // ClubManager is updated first so that GetClubMemberNum below already reflects the removal
        // in the count label.
        ClubManager.Instance.DelClubMember(ClubUtility.SelectClubID, role_id);
        DelTempCubMemLst(role_id);

        CfgDef.CFG_Shop shopData = Singleton<ConfStore>.Instance.GetClubLevelItem(ClubUtility.GetClubLvl());
        if (shopData != null && ul_Num)
        {
            ul_Num.text = string.Format("({0}/{1})", ClubManager.Instance.GetClubMemberNum(ClubUtility.SelectClubID), shopData.m_C1_A);
        }

        ListNoneNoneHeight = 0;

        // Below m_maxLine, the cells are destroyed and rebuilt so the placeholder can be placed
        // under the shorter list.
        if (tempClubMemLst.Count < m_maxLine)
        {
            ClearList();
            if (m_cellList == null)
            {
                BaseOnEnable();
            }

            GameObject _formMgr = GameObject.Find("GameFramework");
            UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
            if (_uiAnim)
            {
                ListNoneNoneHeight = _uiAnim.UpdateNoneObj(tempClubMemLst.Count, MemberGrid, NoneInfo);
            }
        }
        else
        {
            NoneInfo.SetActive(false);
        }

        RefreshData(tempClubMemLst.Count);
    }

    /// <summary>
    /// Builds one search row from the hidden SearchInfo template; i is the row's position in the
    /// search results and gives both its name and displayed rank.
    /// </summary>
    public void AddSearchMemberObj(RoleInfoInClub roleInfo, int i)
    {
        //--- 添加对象
        GameObject go = GameObject.Instantiate(SearchInfo);
        go.name = string.Format("{0:D4}", i);
        // After reparenting, local position, rotation and scale are reset so the clone takes the
        // grid's layout and not the template's offsets.
        go.transform.parent = SearchPanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
        if (objCell)
        {
            // Search rows always use hands-descending display regardless of CurSortType, and their
            // rank is their position among matches, not within the whole club.
            objCell.init(roleInfo, i + 1, false, MemSortEnum.ClubHandsDes);

            // Rows created while admin mode is on get the same operation controls as btnAdmin
            // applies to existing rows.
            if (isAdmin)
            {
                objCell.goOperation.SetActive(isAdmin ? true : false);
                objCell.ul_TimeText.gameObject.SetActive(isAdmin ? false : true);
                objCell.ul_Hands.gameObject.SetActive(isAdmin ? false : true);
                if (ClubManager.Instance.IsClubFounder(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                {
                    objCell.FounderAdminShow();
                }
                else if (ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                {
                    objCell.ManagerAdminShow();
                }
                else
                {
                    objCell.goOperation.SetActive(false);
                }
            }
        }
        SeachGoList.Add(go);
        // Re-sorted by numeric name after each add; since rows are added in index order the list
        // order stays 0000, 0001 and so on.
        SeachGoList.Sort(CompareTo);

        GameObject _formMgr = GameObject.Find("GameFramework");
        UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
        if (_uiAnim)
        {
            _uiAnim.UpdateNoneObj(SeachGoList.Count, SearchGrid, SearchNone);
        }
    }

    public void DelSearchMember(int role_id)
    {
        // The index advances only when the row is kept, so after a removal the next row slides
        // into position i and is checked on the next pass.
        for (int i = 0; i < SeachGoList.Count;)
        {
            UIClub_MemberInfo objCell = SeachGoList[i].GetComponent<UIClub_MemberInfo>();
            if (objCell != null && objCell.RoleInfo != null)
            {
                if (objCell.RoleInfo.role_id == role_id)
                {
                    Destroy(SeachGoList[i].gameObject);
                    SeachGoList.Remove(SeachGoList[i]);
                }
                else
                {
                    i++;
                }
            }
        }
        // Destroy takes effect at the end of the frame, so the grid reposition and placeholder
        // update are delayed briefly until the removed rows are gone.
        Invoke("OnDelSearchMemUpdate", 0.05f);
    }

    public void OnDelSearchMemUpdate()
    {
        GameObject _formMgr = GameObject.Find("GameFramework");
        UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
        if (_uiAnim)
        {
            _uiAnim.UpdateNoneObj(SeachGoList.Count, SearchGrid, SearchNone);
        }

        SearchGrid.Reposition();
    }

    /// <summary>
    /// 会员查询
    /// </summary>
    public void NameSeanch()
    {
        // Cleared first so an empty query leaves the panel out of search state; the existing
        // search rows are not destroyed in that case, only hidden by switching the drag areas.
        isInSearchState = false;

        string nameString = uin_Search.value;
        // Matching is case-insensitive: both the query and each candidate name are lowercased
        // before the substring test.
        nameString = nameString.ToLower();
        if (string.IsNullOrEmpty(nameString))
        {
            if (Drag) Drag.SetActive(true);

            if (SearchDrag) SearchDrag.SetActive(false);

            if (goGuide) { goGuide.SetActive(true); }
            if (goGuide1) { goGuide1.SetActive(false); }
            return;
        }



SeachMem.Clear();
        Dictionary<int, RoleInfoInClub> dicClubMem = ClubManager.Instance.GetClubMemberList(ClubUtility.SelectClubID);
        foreach (KeyValuePair<int, RoleInfoInClub> pair in dicClubMem)
        {

            string remarkName = string.Empty;
            // A friend remark name can also match, so a member found under a nickname is listed
            // even when the role name does not contain the query.
            string remark = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(pair.Value.role_id);
            if (!string.IsNullOrEmpty(remark))
            {
                remarkName = remark;
            }

            if (pair.Value.role_name.ToLower().Contains(nameString) || remarkName.ToLower().Contains(nameString))
            {
                SeachMem.Add(pair.Value);
            }

        }

        //更新
        if (scroll_Search.value > 0)
        {
            scroll_Search.value = 0;
        }

        isInSearchState = true;
        if (goGuide) { goGuide.SetActive(false); }
        if (goGuide1) { goGuide1.SetActive(true); }
        
        if (Drag) Drag.SetActive(false);

        if (SearchDrag) SearchDrag.SetActive(true);

        //第一次创建的模板隐藏
        if (SearchInfo)
        {
            SearchInfo.SetActive(false);
        }

        // Every previous search row is destroyed before rebuilding; rows are hidden first so they
        // vanish this frame, even though Destroy finishes later.
        foreach (GameObject go in SeachGoList)
        {

            go.SetActive(false);
            Destroy(go.gameObject);
        }
        SeachGoList.Clear();
        SearchGrid.Reposition();



        int index = 0;


        // index gives each match a name from 0000 upward and a displayed rank from 1 upward.
        foreach (RoleInfoInClub objNode in SeachMem)
        {
            AddSearchMemberObj(objNode, index);

            index++;
        }

        GameObject _formMgr = GameObject.Find("GameFramework");
        UIAnim _uiAnim = _formMgr.GetComponent<UIAnim>();
        _uiAnim.UpdateNoneObj(SeachGoList.Count, SearchGrid, SearchNone);
        SearchGrid.Reposition();
    }

    /// <summary>
    /// Orders rows by the integer value of their names, which AddSearchMemberObj sets to
    /// zero-padded indices; a name that is not a number makes int.Parse throw.
    /// </summary>
    public int CompareTo(GameObject go, GameObject go1)
    {
        // 这里可以换成各种比较
        int result;
        if (int.Parse(go.name) == int.Parse(go1.name))
        {
            result = 0;
        }
        else if (int.Parse(go.name) > int.Parse(go1.name))
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Toggles admin mode for whichever row set is visible: the search rows in search state,
    /// otherwise a copy of the scroll cells in m_cellList.
    /// </summary>
    public void btnAdmin()
    {
        isAdmin = !isAdmin;
        // Button text switches between the "done" and "manage" strings; the mask shows only while
        // admin mode is on.
        ul_Admin.text = isAdmin ? StringUtility.Localize(30030010, "完成") : StringUtility.Localize(30030011, "管理");
        us_Mask.gameObject.SetActive(isAdmin ? true : false);
        List<GameObject> objListGO = null;
        if (isInSearchState)
        {
            objListGO = SeachGoList;
        }
        else
        {
            objListGO = new List<GameObject>();
            for (int i = 0; i < m_cellList.Length; i++)
            {
                objListGO.Add(m_cellList[i]);
            }
        }

        foreach (GameObject go in objListGO)
        {
            UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
            if (objCell != null)
            {
                // Operation buttons replace the login time and hands labels while admin mode is
                // on, and the labels return when it is turned off.
                objCell.goOperation.SetActive(isAdmin ? true : false);
                objCell.ul_TimeText.gameObject.SetActive(isAdmin ? false : true);
                objCell.ul_Hands.gameObject.SetActive(isAdmin ? false : true);
                if (ClubManager.Instance.IsClubFounder(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                {
                    objCell.FounderAdminShow();
                }
                else if (ClubManager.Instance.IsClubManager(ClubUtility.SelectClubID, AvatarUtility.GetPlayerID()))
                {
                    objCell.ManagerAdminShow();
                }
                else
                {
                    objCell.goOperation.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Applies a promotion or demotion reply by refreshing the matching member's RoleInfo from
    /// ClubManager and redrawing its admin tag, in the search rows (when searching) and in the
    /// scroll cells.
    /// </summary>
    public void OnAdvancementClubMemRes(AdvancementClubMem_Res res)
    {
        if (isInSearchState)
        {
            foreach (GameObject go in SeachGoList)
            {
                UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
                if (objCell != null && objCell.RoleInfo.role_id == res.role_id)
                {
                    // If ClubManager no longer has the member, the row keeps its old RoleInfo and
                    // the tag is redrawn from that.
                    RoleInfoInClub memberInfo = ClubManager.Instance.GetClubMember(res.club_id, res.role_id);
                    if (memberInfo != null)
                    {
                        objCell.RoleInfo = memberInfo;
                    }
                    objCell.ShowAdminTag(objCell.RoleInfo.character);
                    // Only the first row with this role id is updated in each row set.
                    break;
                }
            }
        }

        foreach (GameObject go in m_cellList)
        {
            UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
            if (objCell != null && objCell.RoleInfo.role_id == res.role_id)
            {
                RoleInfoInClub memberInfo = ClubManager.Instance.GetClubMember(res.club_id, res.role_id);
                if (memberInfo != null)
                {
                    objCell.RoleInfo = memberInfo;
                }
                objCell.ShowAdminTag(objCell.RoleInfo.character);
                break;
            }
        }
    }

    /// <summary>
    /// Redraws the admin tag of the local player's own row from the character value it already
    /// holds; unlike the reply handler it does not refetch the member from ClubManager.
    /// </summary>
    public void AdvancementClubMem(AdvancementClubMem res)
    {
        if (isInSearchState)
        {
            foreach (GameObject go in SeachGoList)
            {
                UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
                if (objCell != null && objCell.RoleInfo.role_id == AvatarUtility.GetPlayerID())
                {
                    objCell.ShowAdminTag(objCell.RoleInfo.character);
                    break;
                }
            }
        }

        // Checked for null because the scroll cells may not exist yet, for example after ClearList
        // and before BaseOnEnable.
        if (this.m_cellList != null)
        {
            foreach (GameObject go in m_cellList)
            {
                UIClub_MemberInfo objCell = go.GetComponent<UIClub_MemberInfo>();
                if (objCell != null && objCell.RoleInfo.role_id == AvatarUtility.GetPlayerID())
                {
                    objCell.ShowAdminTag(objCell.RoleInfo.character);
                    break;
                }
            }
        }
    }

    public void OnKickClubRes(int role_id)
    {
        // The main list is always updated; search rows are removed only while search results are
        // shown.
        DelMember(role_id);
        if (isInSearchState)
        {
            DelSearchMember(role_id);
        }
    }
    #endregion

    #region 按钮响应

    public void btnBack()
    {
        //防止主界面返回
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
        {
            return;
        }

        UICaptureScreenshot.ShowUI();
        StartCoroutine(LogicBack());
    }

    IEnumerator LogicBack()
    {
        // The panel switch runs after the current frame has finished rendering, once the
        // screenshot overlay has been shown.
        yield return new WaitForEndOfFrame();

        //快速点击管理会闪烁
        isAdmin = false;
        ul_Admin.text = StringUtility.Localize(30030011, "管理");
        UIClub mClub = Target.GetComponent<UIClub>();
        if (mClub)
        {
            // Hands control back to the owning UIClub on Target, which reshows the club UI with
            // the Club_Admin type.
            mClub._ReShowClubUI(UITypeEnum.Club_Admin);
        }
    }

    public void btnMailList()
    {
       
        UIMailList m_ui = UIFormManager.OpenForm<UIMailList>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true, null);
        if (m_ui)
        {
            // The mail list form is opened and given 1 and the selected club's info, if it opened.
            m_ui.initData(1, ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID));
        }
    }

    /// <summary>
    /// The first click on the hands header from any other order sorts by most hands first; a second
    /// click switches to fewest hands first, and further clicks keep toggling.
    /// </summary>
    public void OnClickHandsSort()
    {
        switch (CurSortType)
        {
            case MemSortEnum.LoginTimeDes:
            case MemSortEnum.LoginTimeAsc:
            case MemSortEnum.ClubHandsAsc:
                CurSortType = MemSortEnum.ClubHandsDes;
                tempClubMemLst.Sort(CompareToHandsDes);
                break;
            case MemSortEnum.ClubHandsDes:
                CurSortType = MemSortEnum.ClubHandsAsc;
                tempClubMemLst.Sort(CompareToHandsAsc);
                break;
        }

        // Relayout before recoloring the arrows; UpdList scrolls to the top and rebinds cells in
        // the new order.
        UpdList();

        SetSortUpdate(CurSortType);
    }

    public UISprite goHandsAscUs;

    public UISprite goHandsDesUs;

    public UISprite goLoginTimeAscUs;

    public UISprite goLoginTimeDesUs;

    /// <summary>
    /// Same toggle pattern for last login: the first click gives most recent first, the next gives
    /// oldest first.
    /// </summary>
    public void OnClickLoginTimeSort()
    {
        switch (CurSortType)
        {
            case MemSortEnum.LoginTimeAsc:
            case MemSortEnum.ClubHandsDes:
            case MemSortEnum.ClubHandsAsc:
                CurSortType = MemSortEnum.LoginTimeDes;
                tempClubMemLst.Sort(CompareToLoginTimeDes);
                break;
            case MemSortEnum.LoginTimeDes:
                CurSortType = MemSortEnum.LoginTimeAsc;
                tempClubMemLst.Sort(CompareToLoginTimeAsc);
                break;
        }

        UpdList();

        SetSortUpdate(CurSortType);
    }

    /// <summary>
    /// Resets all four sort arrows to grey, then highlights the one for the current order in gold.
    /// </summary>
    public void SetSortUpdate(MemSortEnum sortType)
    {
        goHandsAscUs.color = new Color(156f / 255f, 156f / 255f, 156f / 255f);
        goHandsDesUs.color = new Color(156f / 255f, 156f / 255f, 156f / 255f);

        goLoginTimeAscUs.color = new Color(156f / 255f, 156f / 255f, 156f / 255f);
        goLoginTimeDesUs.color = new Color(156f / 255f, 156f / 255f, 156f / 255f);

        switch (CurSortType)
        {
            case MemSortEnum.ClubHandsDes:
                goHandsDesUs.color = new Color(255f / 255f, 220f / 255f, 104f / 255f);
                break;
            case MemSortEnum.ClubHandsAsc:
                goHandsAscUs.color = new Color(255f / 255f, 220f / 255f, 104f / 255f);
                break;
            case MemSortEnum.LoginTimeAsc:
                goLoginTimeAscUs.color = new Color(255f / 255f, 220f / 255f, 104f / 255f);
                break;
            case MemSortEnum.LoginTimeDes:
                goLoginTimeDesUs.color = new Color(255f / 255f, 220f / 255f, 104f / 255f);
                break;
        }
    }
    /// <summary>
    /// Destroys every cell in m_cellList and nulls it, so callers must call BaseOnEnable before the
    /// list can show rows again.
    /// </summary>
    public void ClearList()
    {
        if (m_cellList != null)
        {
            foreach (GameObject obj in m_cellList)
            {
                Destroy(obj.gameObject);
            }
            m_cellList = null;
        }

    }

    #endregion

    /// <summary>
    /// Gives each member a competition rank in exts, in hands-descending order. Equal hands share a
    /// rank and the next distinct value skips past them. For example, hands 10, 10, 8, 8, 5 give
    /// ranks 1, 1, 3, 3, 5. rank holds the current rank and samecount holds how many extra members
    /// tied on it.
    /// </summary>
    public void MC_Ranking()
    {
        // An empty or null list is left unchanged; the sort inside makes the ranks follow hands
        // regardless of the current display order.
        if (tempClubMemLst != null && tempClubMemLst.Count > 0)
        {
            tempClubMemLst.Sort(CompareToHandsDes);

            tempClubMemLst[0].exts = 1;
            var rank = 1;
            var samecount = 0;
            for (int i = 0; i < tempClubMemLst.Count; i++)
            {
                if (i == 0)
                {
                    tempClubMemLst[i].exts = rank;
                }
                else if (tempClubMemLst[i].hands == tempClubMemLst[i - 1].hands)
                {
                    tempClubMemLst[i].exts = rank;
                    samecount += 1;
                }
                else
                {
                    rank = rank + 1;
                    rank = rank + samecount;
                    tempClubMemLst[i].exts = rank;
                    samecount = 0;
                }
            }
        }
    }


    #region 功能  排序
    /// <summary>
    /// Newest login first: returns 1 when the first member logged in earlier, so a member with
    /// last_login_t 500 sorts before one with 300.
    /// </summary>
    public int CompareToLoginTimeDes(RoleInfoInClub roleInfo, RoleInfoInClub roleInfo1)
    {
        // 这里可以换成各种比较
        int result;
        if (roleInfo.last_login_t == roleInfo1.last_login_t)
        {
            result = 0;
        }
        else if (roleInfo.last_login_t < roleInfo1.last_login_t)
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Oldest login first: a member with last_login_t 300 sorts before one with 500; equal times
    /// compare as 0.
    /// </summary>
    public int CompareToLoginTimeAsc(RoleInfoInClub roleInfo, RoleInfoInClub roleInfo1)
    {
        // 这里可以换成各种比较
        int result;
        if (roleInfo.last_login_t == roleInfo1.last_login_t)
        {
            result = 0;
        }
        else if (roleInfo.last_login_t > roleInfo1.last_login_t)
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }
    /// <summary>
    /// Most hands first: returns 1 when the first member has fewer hands, so hands 10, 5, 8 sort to
    /// 10, 8, 5; ties keep no guaranteed order because List.Sort is unstable.
    /// </summary>
    public int CompareToHandsDes(RoleInfoInClub roleInfo, RoleInfoInClub roleInfo1)
    {
        // 这里可以换成各种比较
        int result;
        if (roleInfo.hands == roleInfo1.hands)
        {
            result = 0;
        }
        else if (roleInfo.hands < roleInfo1.hands)
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// Fewest hands first, the mirror of CompareToHandsDes: hands 10, 5, 8 sort to 5, 8, 10.
    /// </summary>
    public int CompareToHandsAsc(RoleInfoInClub roleInfo, RoleInfoInClub roleInfo1)
    {
        // 这里可以换成各种比较
        int result;
        if (roleInfo.hands == roleInfo1.hands)
        {
            result = 0;
        }
        else if (roleInfo.hands > roleInfo1.hands)
        {
            result = 1;
        }
        else
        {
            result = -1;
        }
        return result;
    }


    #endregion
}
