/*
 * Builds two lists of rows cloned from the goItem template: m_lstItem under grItems, rebuilt on
 * every show from club members that FriendMgr has a remark for, and m_lstSearch under grSearch,
 * rebuilt on each submitted search. Every row keeps its own FrendRemarks, and Redraw updates it
 * before drawing, so later searches and tag redraws read the latest remark. Rows are created only
 * by AddRow and destroyed only by ClearRows.
 */
using System.Collections.Generic;
using UnityEngine;
using CfgDef;
using GameProtocol;

/// <summary>
/// The remarks list: a row (UIRemarks_Item) for each player with a remark or a tag. FriendMgr
/// answers remarks by player id only, so the rows come from the members of the player's clubs
/// that have one, plus every remark made while the list is open (UpdateItem). The search shows
/// the rows whose ID or remark holds the typed text in a second grid.
/// </summary>
public class UIRemarks : UIForm
{
	public UIGrid grItems;
	public UIGrid grSearch;
	public GameObject goItem;	// 一行的模板
	public GameObject NoneInfo;
	public UIInput inSearch;

	private List<UIRemarks_Item> m_lstItem = new List<UIRemarks_Item>();
	private List<UIRemarks_Item> m_lstSearch = new List<UIRemarks_Item>();

	void Awake()
	{
		// The search runs only when the input is submitted, not on every typed character.
		EventDelegate.Add(inSearch.onSubmit, OnSearch);
	}

	protected override void _OnShow()
	{
		base._OnShow();
		// The template stays hidden; only the clones made by AddRow are set active.
		goItem.SetActive(false);
		ClearRows(m_lstItem);
		ClearRows(m_lstSearch);
		if (ClubManager.Instance != null)
		{
			// Each value holds one club's members, so a player in two clubs comes up twice; the
			// Find check keeps one row per id.
			foreach (Dictionary<int, RoleInfoInClub> members in ClubManager.Instance.GetClubMemberLists().Values)
			{
				foreach (RoleInfoInClub member in members.Values)
				{
					Remarks remark = Singleton<FriendMgr>.Instance.GetRemarkByPlayerID(member.role_id);
					if (remark != null && Find(m_lstItem, member.role_id) == null)
					{
						AddRow(grItems, m_lstItem, MakeFrend(member.role_id, member.role_name, member.icon_id, remark.remarks, (RemarkTagType)remark.tag_id));
					}
				}
			}
		}
		Refresh();
	}

	void OnDestroy()
	{
		ClearRows(m_lstItem);
		ClearRows(m_lstSearch);
	}

	// 某人的备注改了：改那一行，列表里还没有就加一行
	public void UpdateItem(int iRoleID, string strRemark, RemarkTagType tag)
	{
		UIRemarks_Item item = Find(m_lstItem, iRoleID);
		if (item == null)
		{
			// Only the id is known here, so the new row gets an empty name and icon 0. Refresh
			// runs because the count changed and NoneInfo may need hiding.
			AddRow(grItems, m_lstItem, MakeFrend(iRoleID, string.Empty, 0, strRemark, tag));
			Refresh();
			return;
		}
		Redraw(item, strRemark, tag);
	}

	public void UpdateSearchFrendItem(int iRoleID, string strRemark, RemarkTagType tag)
	{
		// Redraws only a search row that already exists; a player missing from the last search
		// gets no row here.
		UIRemarks_Item item = Find(m_lstSearch, iRoleID);
		if (item != null)
		{
			Redraw(item, strRemark, tag);
		}
	}

	// 标签改了（名字、颜色）：每行按自己的标签重画
	public void UpdateObj(int iTagID)
	{
		// Each row redraws from the remark and tag it holds, so the changed tag shows on every
		// row.
		foreach (UIRemarks_Item item in m_lstItem)
		{
			item.DrawRemark(item.mFrend.mRemark, item.mFrend.mTag);
		}
		foreach (UIRemarks_Item item in m_lstSearch)
		{
			item.DrawRemark(item.mFrend.mRemark, item.mFrend.mTag);
		}
	}

	// 按 ID 或备注搜
	public void OnSearch()
	{
		ClearRows(m_lstSearch);
		string strKey = inSearch.value.Trim();
		if (strKey.Length > 0)
		{
			foreach (UIRemarks_Item item in m_lstItem)
			{
				FrendRemarks frend = item.mFrend;
				// Ordinal, case-sensitive match: the key "12" finds id 31245 and the remark
				// "x12y". A null remark can only match by id.
				if (frend.mRole_Id.ToString().Contains(strKey) || (frend.mRemark != null && frend.mRemark.Contains(strKey)))
				{
					// This is a fresh copy of the data, so redrawing a search row never changes
					// the main row. The results are a snapshot: rows added later need a new
					// search.
					AddRow(grSearch, m_lstSearch, MakeFrend(frend.mRole_Id, frend.mName, frend.mIcon, frend.mRemark, frend.mTag));
				}
			}
		}
		// A key that is empty or only spaces clears the search grid and hides it.
		grSearch.gameObject.SetActive(strKey.Length > 0);
		grSearch.Reposition();
	}

	private static FrendRemarks MakeFrend(int iRoleID, string strName, int iIcon, string strRemark, RemarkTagType tag)
	{
		FrendRemarks frend = new FrendRemarks();
		frend.mRole_Id = iRoleID;
		frend.mName = strName;
		frend.mIcon = iIcon;
		frend.mRemark = strRemark;
		frend.mTag = tag;
		return frend;
	}

	private static void Redraw(UIRemarks_Item item, string strRemark, RemarkTagType tag)
	{
		// The stored data changes before drawing, so later searches and UpdateObj use the new
		// remark.
		item.mFrend.mRemark = strRemark;
		item.mFrend.mTag = tag;
		item.DrawRemark(strRemark, tag);
	}

	private static UIRemarks_Item Find(List<UIRemarks_Item> lst, int iRoleID)
	{
		return lst.Find(item => item.mFrend.mRole_Id == iRoleID);
	}

	private void AddRow(UIGrid grid, List<UIRemarks_Item> lst, FrendRemarks frend)
	{
		GameObject go = Instantiate(goItem);
		// 按 id 排
		go.name = string.Format("{0:D10}", frend.mRole_Id);
		go.transform.parent = grid.transform;
		// Setting the parent keeps the world transform, so the local position and scale are reset
		// to put the clone at the grid's origin at unit size.
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		UIRemarks_Item item = go.GetComponent<UIRemarks_Item>();
		// remarksList is set before Init, so the row has its list from the start.
		item.remarksList = this;
		item.Init(frend);
		item.LoadIcon();
		lst.Add(item);
	}

	private static void ClearRows(List<UIRemarks_Item> lst)
	{
		foreach (UIRemarks_Item item in lst)
		{
			if (item != null)
			{
				// Null entries, which are rows already destroyed, are skipped.
				item.RemoveLis();
				Destroy(item.gameObject);
			}
		}
		// The list is emptied after the loop, because changing it inside the foreach would throw.
		lst.Clear();
	}

	private void Refresh()
	{
		// NoneInfo reflects only the main list, not the search results.
		NoneInfo.SetActive(m_lstItem.Count == 0);
		grItems.Reposition();
	}
}
