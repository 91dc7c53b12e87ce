/*
 * Scrolling list of club search results built on NGUIDynamicScrollBase: UpdateDraw keeps the
 * result list and sets DataListCount, and the base class, ticked through BaseUpdate, calls
 * ResetItemData to bind each cell to the result at its index. _Show destroys old cells, rebuilds
 * them and scrolls back to the top. Back shows a screenshot cover, then after the frame ends
 * returns the UIClub on Target to its join view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameProtocol;

public class UISearch : NGUIDynamicScrollBase
{
    public GameObject Target;

    public GameObject goBase;

    public GameObject SearchClubList;

    public GameObject SearchClubInfo;

    public GameObject NoneInfo;

    public UIGrid SearchClubListGrid;

    public UIPanel SearchPanel;

    /// <summary>
    /// Results from the last UpdateDraw; ResetItemData indexes it, and RefreshData keeps
    /// DataListCount equal to its Count.
    /// </summary>
    List<ClubBaseInfo> SearchClubList_Data;

    // 每条目显示数据
    public List<GameObject> SearchClubList_Obj = new List<GameObject>();

    public void RefreshData(int _count)
    {
        DataListCount = _count;
    }

    protected override void ResetItemData(GameObject go, int index)
    {
        if(go != null)
        {
            Search_Club mSearch_Club = go.GetComponent<Search_Club>();
            if(mSearch_Club != null)
            {
                mSearch_Club.init(SearchClubList_Data[index]);
            }

            // Cells are named by index padded to four digits, e.g. 7 becomes 0007, so their names
            // sort in index order.
            go.name = string.Format("{0:D4}", index);
        }
    }

    public void _Show()
    {
        ClearList();
        // 刷新列表，将数据清仓
        if (SearchClubInfo)
        {
            SearchClubInfo.SetActive(false);
        }
        // ClearList always leaves m_cellList null, so every _Show rebuilds the cells here.
        if (m_cellList == null)
        {
            BaseOnEnable();
        }
        // 查询backpanel
        if (null != goBase)
        {
            // 位置要归于顶部
            UICustomScrollView mScrollView = goBase.GetComponent<UICustomScrollView>();
            if (null != mScrollView)
            {
                mScrollView.verticalScrollBar.value =  0.0f;
            }
            // 缩放尺寸为整个列表大小
            UIPanel mClubSearchPanel = goBase.GetComponent<UIPanel>();
            if (null != mClubSearchPanel)
            {
                Vector4 mClipV4 = mClubSearchPanel.finalClipRegion;
                // Clip x is zeroed, keeping the current clip size and y but removing any
                // horizontal offset.
                mClipV4.x = 0;
                mClubSearchPanel.baseClipRegion = mClipV4;
            }
        }
    }

    // 显示搜索到的俱乐部
    public void UpdateDraw(List<ClubBaseInfo> clubList)
    {
        SearchClubList_Data = clubList;
        // ------ 搜索到的俱乐部  显示---------------
        
        // ------ 检索服务器询回的数据，刷新显示 -------
        ListNoneNoneHeight = 0;
        // --- 使用“没有物品”代表列表中无数据 ---
        if (clubList.Count < m_maxLine)
        {
            // 控制动效
            GameObject go_BaseUI = GameObject.Find("GameFramework");
            // With fewer results than m_maxLine, UIAnim on the GameFramework object supplies the
            // filler height and handles NoneInfo; a full list hides NoneInfo and uses no filler
            // height.
            UIAnim anim = go_BaseUI.GetComponent<UIAnim>();
            if (null != anim)
            {
                ListNoneNoneHeight = anim.UpdateNoneObj(clubList.Count, SearchClubListGrid, NoneInfo);
            }
        }
        else
        {
            NoneInfo.SetActive(false);
        }
        RefreshData(clubList.Count);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            btnBack();
        }
        BaseUpdate();

        UISystem mSystem = GameObject.FindObjectOfType<UISystem>();
        if (mSystem && mSystem.isGesture == true)
        {
            mSystem.isGesture = false;
            btnBack();
        }

    }

    // 清理列表
    public void ClearList()
    {
        if (m_cellList != null)
        {
            foreach (GameObject cell in m_cellList)
            {
                GameObject.Destroy(cell.gameObject);
            }
            m_cellList = null;
        }
    }

    // 按下自定义的返回
    public void btnBack()
    {
        if (UIFormManager.IsActive<UIMessageBox>() || UIWaitBlock.IsShowed() || UICaptureScreenshot.IsShowed())
            return;

        // The screenshot cover goes up first; LogicBack waits for the end of the frame before
        // switching UIClub back to its join view.
        UICaptureScreenshot.ShowUI();

        StartCoroutine(LogicBack());
    }

    private IEnumerator LogicBack()
    {
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();

        UIClub mClub = Target.GetComponent<UIClub>();

        if (mClub)
        {
            mClub._ReShowClubUI(UITypeEnum.Club_Join);
        }
    }
}
