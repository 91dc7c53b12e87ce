/*
 * Shows a virtualized, scrollable ranking of club members. Rows can be sorted by hands or by honor
 * points, each ascending or descending. _Show or CurSortRefreshList take the caller's list, sort
 * it in place with MC_Ranking, and mark ranks and tie flags. Item data is supplied through
 * ResetItemData via the scrolling base. Each frame, Update compares the scroll position with the
 * current player's row. When that row is scrolled out of view, a pinned copy of it is shown above
 * or below the list.
 */
using UnityEngine;
using System.Collections.Generic;

using CfgDef;

/// <summary>
/// 列表界面
/// </summary>
public class UIHonorList : NGUIDynamicScrollBase
{
    /// <summary>
    /// Placeholder shown or sized when fewer members than m_maxLine exist.
    /// </summary>
    public GameObject goNoneInfo;
    /// <summary>
    /// 排行栏
    /// </summary>
    public UISprite goHandsAscUs;
    /// <summary>
    /// The four arrow sprites are recolored so only the one matching the active sort is
    /// highlighted.
    /// </summary>
    public UISprite goHandsDesUs;
    public UISprite goHonorAscUs;
    public UISprite goHonorDesUs;
    /// <summary>
    /// 我的数据
    /// </summary>
    public GameObject goMyPanel;
    /// <summary>
    /// Two pinned copies of the player's own row; Update chooses which one shows, depending on
    /// whether the real row is off the top or the bottom.
    /// </summary>
    public UIHonorList_Mem spMyUpMember;
    public UIHonorList_Mem spMyDownMember;

    //参数
    private List<ClubHonorInfo> MemList = new List<ClubHonorInfo>();
    /// <summary>
    /// The first two values order by honor points and the last two by hands; OnClickHandsSort and
    /// OnClickHonorSort move between them.
    /// </summary>
    public enum HonorSortEnum : int      //排序方式
    {
        HonorNumDes = 0,
        HonorNumAsc,
        ClubHandsDes,
        ClubHandsAsc,
    }
    /// <summary>
    /// Read by MC_Ranking, CurSortRefreshList and every row init, so it must be set before ranking.
    /// </summary>
    private HonorSortEnum CurSortType;

    /// <summary>
    /// Index of the current player in MemList, or -1 when absent; Update uses it to place the
    /// pinned row.
    /// </summary>
    private int tMyRank = -1;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_count"></param>
    public void RefreshData(int _count)
    {
        // Setting DataListCount lets the scroll base know how many rows it can request through
        // ResetItemData.
        DataListCount = _count;
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="go"></param>
    /// <param name="index"></param>
    protected override void ResetItemData(GameObject go, int index)
    {
        // Called by the scroll base for a recycled cell; index must be within MemList.
        if (go != null)
        {
            UIHonorList_Mem member = go.GetComponent<UIHonorList_Mem>();
            if (member != null)
            {
                member.init(MemList[index], false, true, CurSortType);
            }
            // The zero-padded name keeps name order equal to index order up to 9999; e.g. 7
            // becomes "0007".
            go.name = string.Format("{0:D4}", index);
        }
    }
    /// <summary>
    ///          显示
    /// </summary>
    public void _Show(List<ClubHonorInfo> tMemInfo)
    {
        // The list is kept by reference, so MC_Ranking's sorting reorders the caller's list as
        // well.
        MemList = tMemInfo;
        if (MemList == null)
            return;
        // A fresh show always starts in honor-descending order, with the icons matching.
        CurSortType = HonorSortEnum.HonorNumDes;
        MC_Ranking();
        SetSortIconUpdate(CurSortType);
        ClearList();
        if (prefab)
        {
            prefab.SetActive(false);
        }
        // Cells are created only when none exist, which is the case after ClearList sets
        // m_cellList to null.
        if (m_cellList == null)
        {
            BaseOnEnable();
        }
        ListNoneNoneHeight = 0;
        // With fewer members than m_maxLine, UIAnim sizes the empty-state object and returns the
        // height to use; otherwise the placeholder is hidden and the height stays 0.
        if (MemList.Count < m_maxLine)
        {
            GameObject _gameMgrInfo = GameObject.Find("GameFramework");
            UIAnim anims = _gameMgrInfo.GetComponent<UIAnim>();
            if (anims)
            {
                ListNoneNoneHeight = anims.UpdateNoneObj(MemList.Count, grid, goNoneInfo, 0);
            }
        }
        else
        {
            goNoneInfo.SetActive(false);
        }
        RefreshData(MemList.Count);

        //读取我的数据
        // If the user is not in the list, tMyRank stays -1 and no pinned row is drawn.
        tMyRank = -1;
        for (int i = 0; i < MemList.Count; i++)
        {
            if (MemList[i].m_id == AvatarUtility.GetPlayerID())
            {
                tMyRank = i;
                DrawMyData(MemList[i]);
                Debug.Log(StringUtility.Localize(30040024, "我的成就点：") + MemList[i].m_iCurHonorNum);
            }
        }
        // These are hidden after DrawMyData has filled them; Update's ShowMyData decides
        // visibility from the next frame on.
        goMyPanel.SetActive(false);
        spMyUpMember.gameObject.SetActive(false);
        spMyDownMember.gameObject.SetActive(false);
    }
    /// <summary>
    /// 更新列表
    /// </summary>
    /// <param name="isTop"></param>
    public void UpdList(bool isTop = true)
    {
        // Moving the vertical scroll bar to 0 returns the view to the top after a resort.
        if (isTop && panel)
        {
            UICustomScrollView scroll = panel.GetComponent<UICustomScrollView>();
            if (scroll)
            {
                // Only done when the panel has a UICustomScrollView; otherwise the scroll position
                // is left as it is.
                scroll.verticalScrollBar.value = 0;
            }
        }
        // Repeats _Show's sizing and self-row lookup without rebuilding the cells, so it must
        // follow a sort that has already been applied to MemList.
        ListNoneNoneHeight = 0;
        if (MemList.Count < m_maxLine)
        {
            GameObject _gameMgrInfo = GameObject.Find("GameFramework");
            UIAnim anims = _gameMgrInfo.GetComponent<UIAnim>();
            if (anims)
            {
                ListNoneNoneHeight = anims.UpdateNoneObj(MemList.Count, grid, goNoneInfo, 0);
            }
        }
        else
        {
            goNoneInfo.SetActive(false);
        }
        RefreshData(MemList.Count);

        //读取我的数据
        tMyRank = -1;
        for (int i = 0; i < MemList.Count; i++)
        {
            if (MemList[i].m_id == AvatarUtility.GetPlayerID())
            {
                tMyRank = i;
                DrawMyData(MemList[i]);
            }
        }
    }
    /// <summary>
    /// 显示我的数据
    /// </summary>
    /// <param name="info"></param>
    public void DrawMyData(ClubHonorInfo info)
    {
        // Fills both pinned copies with the same data; the final true argument to init applies
        // only to these copies.
        goMyPanel.SetActive(true);
        spMyUpMember.gameObject.SetActive(true);
        spMyDownMember.gameObject.SetActive(true);

        spMyUpMember.init(info, false, true, CurSortType, true);
        spMyDownMember.init(info, false, true, CurSortType, true);
    }
    /// <summary>
    /// 0 shows the top copy, 1 the bottom copy, and any other value hides the whole pinned panel.
    /// </summary>
    public void ShowMyData(int showid)
    {
        goMyPanel.SetActive(true);
        spMyUpMember.gameObject.SetActive(false);
        spMyDownMember.gameObject.SetActive(false);
        if (showid == 0)
        {
            spMyUpMember.gameObject.SetActive(true);
        }
        else if (showid == 1)
        {
            spMyDownMember.gameObject.SetActive(true);
        }
        else
        {
            goMyPanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Picks the pinned row from the scroll offset; e.g. with cellHeight 100 and tMyRank 5, the
        // top copy shows when the panel's y exceeds 500, and the bottom copy shows when y plus the
        // clip height is below 600; otherwise the real row is visible and the pin hides.
        BaseUpdate();
        //排行榜
        if (tMyRank < 0)
        {
            //不在榜上
            ShowMyData(2);
        }
        else if (panel.transform.localPosition.y > tMyRank * cellHeight)
        {
            //向上
            ShowMyData(0);
        }
        else if ((panel.transform.localPosition.y + panel.finalClipRegion.w) < (tMyRank + 1) * cellHeight)
        {
            //向下
            ShowMyData(1);
        }
        else
        {
            ShowMyData(2);
        }
    }
    /// <summary>
    /// 重设列表
    /// </summary>
    public void ClearList()
    {
        // Destroys every cell and nulls the list, which signals _Show to recreate cells through
        // BaseOnEnable.
        if (m_cellList != null)
        {
            foreach (GameObject item in m_cellList)
            {
                GameObject.Destroy(item.gameObject);
            }
            m_cellList = null;
        }
    }

    /// <summary>
    /// 更改当前排序
    /// </summary>
    public void CurSortRefreshList(List<ClubHonorInfo> tMemInfo)
    {
        // Keeps the current sort mode for new data, unlike _Show, which resets it to honor
        // descending.
        MemList = tMemInfo;
        if (MemList == null)
            return;
        switch (CurSortType)
        {
            case HonorSortEnum.ClubHandsDes:
                MemList.Sort(CompareToHandsDes);
                break;
            case HonorSortEnum.ClubHandsAsc:
                MemList.Sort(CompareToHandsAsc);
                break;
            case HonorSortEnum.HonorNumDes:
                MemList.Sort(CompareToHonorNumDes);
                break;
            case HonorSortEnum.HonorNumAsc:
                MemList.Sort(CompareToHonorNumAsc);
                break;
        }
        // The ranks are marked after the last sort, as List.Sort may reorder tied members.
        MC_Ranking();
        UpdList(true);
    }
    /// <summary>
    /// 手数
    /// </summary>
    public void OnClickHandsSort()
    {
        // Any non-hands mode, or hands ascending, switches to hands descending; only hands
        // descending flips to ascending.
        switch (CurSortType)
        {
            case HonorSortEnum.HonorNumAsc:
            case HonorSortEnum.HonorNumDes:
            case HonorSortEnum.ClubHandsAsc:
                {
                    CurSortType = HonorSortEnum.ClubHandsDes;
                    MC_Ranking();
                }
                break;
            case HonorSortEnum.ClubHandsDes:
                {
                    CurSortType = HonorSortEnum.ClubHandsAsc;
                    MC_Ranking();
                }
                break;
        }
        UpdList();
        SetSortIconUpdate(CurSortType);
    }
    /// <summary>
    /// 成就
    /// </summary>
    public void OnClickHonorSort()
    {
        // Same toggle pattern for honor: anything except honor descending goes to descending, and
        // descending flips to ascending.
        switch (CurSortType)
        {
            case HonorSortEnum.HonorNumAsc:
            case HonorSortEnum.ClubHandsDes:
            case HonorSortEnum.ClubHandsAsc:
                {
                    CurSortType = HonorSortEnum.HonorNumDes;
                    MC_Ranking();
                }
                break;
            case HonorSortEnum.HonorNumDes:
                {
                    CurSortType = HonorSortEnum.HonorNumAsc;
                    MC_Ranking();
                }
                break;
        }
        UpdList();
        SetSortIconUpdate(CurSortType);
    }
    //ui图片切换
    public void SetSortIconUpdate(HonorSortEnum sortType)
    {
        // All four arrows are reset to the neutral gray before one is highlighted.
        goHandsAscUs.color = new Color(156 / 255f, 156 / 255f, 156 / 255f);// #9C9C9C 
        goHandsDesUs.color = new Color(156 / 255f, 156 / 255f, 156 / 255f);
        goHonorAscUs.color = new Color(156 / 255f, 156 / 255f, 156 / 255f);
        goHonorDesUs.color = new Color(156 / 255f, 156 / 255f, 156 / 255f);

        // The highlight follows CurSortType.
        switch (CurSortType)
        {
            case HonorSortEnum.ClubHandsDes:
                goHandsDesUs.color = new Color(255 / 255f, 220 / 255f, 104 / 255f);
                break;
            case HonorSortEnum.ClubHandsAsc:
                goHandsAscUs.color = new Color(255 / 255f, 220 / 255f, 104 / 255f);
                break;
            case HonorSortEnum.HonorNumAsc:
                goHonorAscUs.color = new Color(255 / 255f, 220 / 255f, 104 / 255f);
                break;
            case HonorSortEnum.HonorNumDes:
                goHonorDesUs.color = new Color(255 / 255f, 220 / 255f, 104 / 255f);
                break;
        }
    }

    /// <summary>
    /// 刷新排序
    /// </summary>
    public void MC_Ranking()
    {
        // Sorts MemList for the current mode, then flags the first row of each tie group as
        // showing its rank. An empty or null list is left untouched.
        if (MemList != null && MemList.Count > 0)
        {
            if (CurSortType == HonorSortEnum.ClubHandsDes)
            {
                MemList.Sort(CompareToHandsDes);
                // Descending modes use competition ranking: ties share a rank and the next
                // distinct value skips past them; e.g. hands 10, 10, 8 give ranks 1, 1, 3, with
                // only the first 10 and the 8 shown.
                MemList[0].m_iCurActualRank = 1;
                int tIndex = 1;
                int tMIndex = 0;
                for (int i = 0; i < MemList.Count; i++)
                {
                    if (i == 0)
                    {
                        MemList[i].m_iCurActualRank = tIndex;
                        MemList[i].m_iCurIsShowRank = true;
                    }
                    else
                    {
                        if (MemList[i].m_iCurHands == MemList[i - 1].m_iCurHands)
                        {
                            MemList[i].m_iCurActualRank = tIndex;
                            MemList[i].m_iCurIsShowRank = false;
                            tMIndex++;
                        }
                        else
                        {
                            // tMIndex counts the extra members tied with the previous group, so
                            // the rank jumps by 1 plus that count.
                            tIndex += 1;
                            tIndex += tMIndex;
                            MemList[i].m_iCurActualRank = tIndex;
                            MemList[i].m_iCurIsShowRank = true;
                            tMIndex = 0;
                        }
                    }
                }
            }
            else if (CurSortType == HonorSortEnum.ClubHandsAsc)
            {
                // The ascending branches only set the show flags and leave m_iCurActualRank at
                // whatever values were already stored.
                MemList.Sort(CompareToHandsAsc);
                for (int i = 0; i < MemList.Count; i++)
                {
                    if (i == 0)
                    {
                        MemList[i].m_iCurIsShowRank = true;
                    }
                    else
                    {
                        if (MemList[i].m_iCurHands == MemList[i - 1].m_iCurHands)
                        {
                            MemList[i].m_iCurIsShowRank = false;
                        }
                        else
                        {
                            MemList[i].m_iCurIsShowRank = true;
                        }
                    }
                }
            }
            else if (CurSortType == HonorSortEnum.HonorNumDes)
            {
                // The same competition ranking as the hands branch, keyed on m_iCurHonorNum.
                MemList.Sort(CompareToHonorNumDes);
                MemList[0].m_iCurActualRank = 1;
                int tIndex = 1;
                int tMIndex = 0;
                for (int i = 0; i < MemList.Count; i++)
                {
                    if (i == 0)
                    {
                        MemList[i].m_iCurActualRank = tIndex;
                        MemList[i].m_iCurIsShowRank = true;
                    }
                    else
                    {
                        if (MemList[i].m_iCurHonorNum == MemList[i - 1].m_iCurHonorNum)
                        {
                            MemList[i].m_iCurActualRank = tIndex;
                            MemList[i].m_iCurIsShowRank = false;
                            tMIndex++;
                        }
                        else
                        {
                            tIndex += 1;
                            tIndex += tMIndex;
                            MemList[i].m_iCurActualRank = tIndex;
                            MemList[i].m_iCurIsShowRank = true;
                            tMIndex = 0;
                        }
                    }
                }
            }
            else if (CurSortType == HonorSortEnum.HonorNumAsc)
            {
                // Ties on honor points hide the rank of every member after the first in the group.
                MemList.Sort(CompareToHonorNumAsc);
                for (int i = 0; i < MemList.Count; i++)
                {
                    if (i == 0)
                    {
                        MemList[i].m_iCurIsShowRank = true;
                    }
                    else
                    {
                        if (MemList[i].m_iCurHonorNum == MemList[i - 1].m_iCurHonorNum)
                        {
                            MemList[i].m_iCurIsShowRank = false;
                        }
                        else
                        {
                            MemList[i].m_iCurIsShowRank = true;
                        }
                    }
                }
            }
        }

    }


    //自定义排序：降序或者升序
    public int CompareToHonorNumDes(ClubHonorInfo chInfo, ClubHonorInfo chInfo1)
    {
        // Returns -1 when the first member has more points, so larger values sort first; e.g. 9
        // versus 4 returns -1.
        int i;
        if (chInfo.m_iCurHonorNum == chInfo1.m_iCurHonorNum)
            i = 0;
        else if (chInfo.m_iCurHonorNum < chInfo1.m_iCurHonorNum)
            i = 1;
        else
            i = -1;
        return i;
    }
    //自定义排序：降序或者升序
    public int CompareToHonorNumAsc(ClubHonorInfo chInfo, ClubHonorInfo chInfo1)
    {
        int i;
        if (chInfo.m_iCurHonorNum == chInfo1.m_iCurHonorNum)
            i = 0;
        else if (chInfo.m_iCurHonorNum > chInfo1.m_iCurHonorNum)
            i = 1;
        else
            i = -1;
        return i;
    }

    //自定义排序：降序或者升序
    public int CompareToHandsDes(ClubHonorInfo chInfo, ClubHonorInfo chInfo1)
    {
        // Same descending rule for hands; equal values return 0, so List.Sort may order tied
        // members arbitrarily.
        int i;
        if (chInfo.m_iCurHands == chInfo1.m_iCurHands)
            i = 0;
        else if (chInfo.m_iCurHands < chInfo1.m_iCurHands)
            i = 1;
        else
            i = -1;
        return i;
    }
    //自定义排序：降序或者升序
    public int CompareToHandsAsc(ClubHonorInfo chInfo, ClubHonorInfo chInfo1)
    {
        int i;
        if (chInfo.m_iCurHands == chInfo1.m_iCurHands)
            i = 0;
        else if (chInfo.m_iCurHands > chInfo1.m_iCurHands)
            i = 1;
        else
            i = -1;
        return i;
    }
}
