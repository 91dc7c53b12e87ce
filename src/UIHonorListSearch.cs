/*
 * Shows a scrollable list of club honor entries from a search, built on a dynamic scroll base that
 * reuses cells. _Show takes the entry list, destroys any old cells, rebuilds them through the base
 * class and then calls UpdList. UpdList resets the scroll bar, shows or hides the empty-rows
 * object and passes the entry count to the base. The base calls ResetItemData to fill each cell
 * from MemList by index. The two sort buttons reorder MemList in place with the comparers and call
 * UpdList again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHonorListSearch : NGUIDynamicScrollBase
{
    public GameObject goNoneInfo;

    /// <summary>
    /// Starts at HonorNumDes, the enum's zero value, so the first honor-sort click sorts ascending
    /// and the first hands-sort click sorts descending.
    /// </summary>
    private HonorSortEnum CurSortType;

    private List<CfgDef.ClubHonorInfo> MemList = new List<CfgDef.ClubHonorInfo>();

    public void RefreshData(int _count)
    {
        DataListCount = _count;
    }

    protected override void ResetItemData(GameObject go, int index)
    {
        if (go == null)
        {
            return;
        }

        UIHonorList_Mem member = go.GetComponent<UIHonorList_Mem>();
        if (member != null)
        {
            // Each cell is filled with a fixed sort value and column highlighting turned off, so
            // the current sort choice never changes cell colors.
            member.init(MemList[index], true, false, UIHonorList.HonorSortEnum.HonorNumDes, true);
        }

        // Zero-padded name, for example index 7 becomes 0007, so cell names order the same way as
        // their indexes.
        go.name = string.Format("{0:D4}", index);
    }

    public void _Show(List<CfgDef.ClubHonorInfo> tMemInfo)
    {
        MemList = tMemInfo;
        // A null list stops here, before any cells are cleared or redrawn.
        if (MemList == null)
        {
            return;
        }

        // ClearList sets m_cellList to null, so the check below rebuilds the cells through
        // BaseOnEnable whenever old ones were destroyed.
        ClearList();

        if (prefab)
        {
            prefab.SetActive(false);
        }

        if (m_cellList == null)
        {
            BaseOnEnable();
        }

        UpdList(true);
    }

    public void UpdList(bool isTop = true)
    {
        if (isTop && panel)
        {
            UICustomScrollView scrollView = panel.GetComponent<UICustomScrollView>();
            if (scrollView)
            {
                scrollView.verticalScrollBar.value = 0f;
            }
        }

        // With fewer entries than m_maxLine rows, UIAnim on the GameFramework object sizes
        // goNoneInfo for the empty space and returns a height kept in ListNoneNoneHeight. A full
        // list hides goNoneInfo and leaves that height at zero.
        ListNoneNoneHeight = 0;
        if (MemList.Count < m_maxLine)
        {
            GameObject framework = GameObject.Find("GameFramework");
            UIAnim anim = framework.GetComponent<UIAnim>();
            if (anim)
            {
                ListNoneNoneHeight = anim.UpdateNoneObj(MemList.Count, grid, goNoneInfo, 0);
            }
        }
        else
        {
            goNoneInfo.SetActive(false);
        }

        // Passes the entry count to the base scroller through DataListCount.
        RefreshData(MemList.Count);
    }

    private void Update()
    {
        BaseUpdate();
    }

    public void ClearList()
    {
        if (m_cellList == null)
        {
            return;
        }

        foreach (GameObject cell in m_cellList)
        {
            Object.Destroy(cell.gameObject);
        }

        // Null marks that no cells exist, which _Show checks before rebuilding.
        m_cellList = null;
    }

    /// <summary>
    /// Only ClubHandsDes flips to ascending; every other state, including an honor sort, starts
    /// hands sorting in descending order.
    /// </summary>
    public void OnClickHandsSort()
    {
        switch (CurSortType)
        {
            case HonorSortEnum.ClubHandsDes:
                CurSortType = HonorSortEnum.ClubHandsAsc;
                MemList.Sort(CompareToHandsAsc);
                UpdList(true);
                break;
            case HonorSortEnum.HonorNumDes:
            case HonorSortEnum.HonorNumAsc:
            case HonorSortEnum.ClubHandsAsc:
                CurSortType = HonorSortEnum.ClubHandsDes;
                MemList.Sort(CompareToHandsDes);
                UpdList(true);
                break;
        }
    }

    /// <summary>
    /// Only HonorNumDes flips to ascending; any other state switches to honor descending.
    /// </summary>
    public void OnClickHonorSort()
    {
        switch (CurSortType)
        {
            case HonorSortEnum.HonorNumAsc:
            case HonorSortEnum.ClubHandsDes:
            case HonorSortEnum.ClubHandsAsc:
                CurSortType = HonorSortEnum.HonorNumDes;
                MemList.Sort(CompareToHonorNumDes);
                UpdList(true);
                break;
            case HonorSortEnum.HonorNumDes:
                CurSortType = HonorSortEnum.HonorNumAsc;
                MemList.Sort(CompareToHonorNumAsc);
                UpdList(true);
                break;
        }
    }

    /// <summary>
    /// Returns 1 when the first entry has fewer honors, so larger counts come first; for example 5
    /// against 8 gives 1 and 8 is placed before 5.
    /// </summary>
    public int CompareToHonorNumDes(CfgDef.ClubHonorInfo chInfo, CfgDef.ClubHonorInfo chInfo1)
    {
        if (chInfo.m_iCurHonorNum == chInfo1.m_iCurHonorNum)
        {
            return 0;
        }

        return chInfo.m_iCurHonorNum < chInfo1.m_iCurHonorNum ? 1 : -1;
    }

    /// <summary>
    /// Mirror of the descending comparer: 8 against 5 gives 1, so smaller counts come first.
    /// </summary>
    public int CompareToHonorNumAsc(CfgDef.ClubHonorInfo chInfo, CfgDef.ClubHonorInfo chInfo1)
    {
        if (chInfo.m_iCurHonorNum == chInfo1.m_iCurHonorNum)
        {
            return 0;
        }

        return chInfo.m_iCurHonorNum > chInfo1.m_iCurHonorNum ? 1 : -1;
    }

    /// <summary>
    /// Same rule as the honor comparers, applied to m_iCurHands. Equal counts return 0, and
    /// List.Sort does not keep their previous relative order.
    /// </summary>
    public int CompareToHandsDes(CfgDef.ClubHonorInfo chInfo, CfgDef.ClubHonorInfo chInfo1)
    {
        if (chInfo.m_iCurHands == chInfo1.m_iCurHands)
        {
            return 0;
        }

        return chInfo.m_iCurHands < chInfo1.m_iCurHands ? 1 : -1;
    }

    public int CompareToHandsAsc(CfgDef.ClubHonorInfo chInfo, CfgDef.ClubHonorInfo chInfo1)
    {
        if (chInfo.m_iCurHands == chInfo1.m_iCurHands)
        {
            return 0;
        }

        return chInfo.m_iCurHands > chInfo1.m_iCurHands ? 1 : -1;
    }

    public enum HonorSortEnum
    {
        HonorNumDes = 0,
        HonorNumAsc = 1,
        ClubHandsDes = 2,
        ClubHandsAsc = 3,
    }
}
