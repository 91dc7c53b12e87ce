/*
 * Lists clubs in one of two modes. Type 0 shows joined clubs and is filled later by ShowItem from
 * a server reply. Type 1 shares a club and is filled at once from ClubManager. Each entry is a
 * clone of the hidden ClubInfo template, named with its index, initialized through
 * UIClubList_Item, and added to the grid. Each add also updates UIAnim's empty-list hint. Going
 * back destroys the clones and closes the form, unless a message box or wait block is showing.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
// !!!=====俱乐部列表！===2015===
/// </summary>
public class UIClubList : UIForm 
{
	public GameObject goBase;
	public GameObject ClubList;//列表面板
	public GameObject ClubInfo;
	public GameObject NoneInfo;//空消息提示
	public UIGrid Grid;

	public UILabel ul_Name;

	public List<GameObject> ClubList_Obj = new List<GameObject>();

	/// <summary>
	/// 0 for the joined-club list and 1 for the share list. UIClubList_Item reads it to decide what
	/// a tap does.
	/// </summary>
	public int mInType;
	/// <summary>
	/// The role the share list acts for. UIClubList_Item uses this id and name in its membership
	/// check and share request.
	/// </summary>
	public int mCurSeeRoleID;
	public string mCurSeeRoleName;

	public void _Show(int type)
	{
		mInType = type;
		if (mInType == 0)
		{
			ul_Name.text = StringUtility.Localize((int)GameProtocol.StringDef.STR_CLUB_JOIN, "加入的俱乐部");
		}
		else
		{
			ul_Name.text = StringUtility.Localize((int)GameProtocol.StringDef.STR_CLUB_SHARE, "分享俱乐部");
		}
		if (ClubInfo)
		{
			// The template is hidden, and only clones are shown.
			ClubInfo.SetActive(false);
		}
		if (goBase)
		{
			UIScrollView _scrollview = goBase.GetComponent<UIScrollView>();
			if (_scrollview)
			{
				// The scroll view and clip region go back to the start on every show.
				_scrollview.verticalScrollBar.value = 0f;
			}

			UIPanel uipanel = goBase.GetComponent<UIPanel>();
			if (uipanel)
			{
				Vector4 finalClipRegion = uipanel.finalClipRegion;
				finalClipRegion.x = 0;
				uipanel.baseClipRegion = finalClipRegion;
			}
		}

		if (mInType == 1)//分享 俱乐部
		{
			int i = 0;
			foreach (KeyValuePair<int, GameProtocol.ClubBaseInfo> info in ClubManager.Instance.GetClubList())
			{
				AddClubItemObject(info.Value, i);
				i++;
			}
		}
	}
    // Update is called once per frame
    void Update()
    {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			btnBack();
		}

		UISystem _gesture = FindObjectOfType(typeof(UISystem)) as UISystem;
		if (_gesture && _gesture.isGesture == true)
		{
			_gesture.isGesture = false;
			btnBack();
		}
    }

	public void ShowItem(GameProtocol.GetClubListWithRid_Res res)
	{
		int i = 0;
		foreach (GameProtocol.ClubBaseInfo info in res.clubinfo)
		{
			AddClubItemObject(info, i);
			i++;
		}
	}

	public void AddClubItemObject(GameProtocol.ClubBaseInfo _clubInfo, int i)
	{
		GameObject ClubItem = GameObject.Instantiate(ClubInfo);
		// A four-digit index prefix puts names in insertion order. For example, i = 7 gives "0007"
		// followed by the template name.
		ClubItem.name = string.Format("{0:D4}",i) + ClubItem.name;
		ClubItem.transform.parent = ClubList.transform;
		ClubItem.transform.localPosition = Vector3.zero;
		ClubItem.transform.localRotation = Quaternion.identity;
		ClubItem.transform.localScale = Vector3.one;

		ClubItem.SetActive(true);

		UIClubList_Item cluf = ClubItem.GetComponent<UIClubList_Item>();
		if (cluf)
		{
			cluf.init(_clubInfo);
		}

		Grid.Reposition();

		ClubList_Obj.Add(ClubItem);

		GameObject _gf = GameObject.Find("GameFramework");
		UIAnim _uian = _gf.GetComponent<UIAnim>();
		if (_uian)
		{
			// Passes the current item count, so the empty hint reflects the list after this add.
			_uian.UpdateNoneObj(ClubList_Obj.Count, Grid, NoneInfo, 0);
		}
	}

	public void ClearList()
	{
		foreach (GameObject _item in ClubList_Obj)
		{
			Destroy(_item.gameObject);
		}

		ClubList_Obj.Clear();
	}

	public void btnBack()
	{
		// Going back does nothing while a message box or wait block is showing.
		if (UIFormManager.IsActive<UIMessageBox>())
		{
			return;
		}
		if (UIWaitBlock.IsShowed())
		{
			return;
		}
		// The clones are destroyed before the form closes.
		ClearList();
		OnClose();
	}

	protected override void _OnHide()
	{
		base._OnHide();
	}

	public override void OnClose()
	{
		mDirection = ShowHideDirection.right_out;
		isDestroy = true;
		base.OnClose();
	}

	public void OnShareClub()
	{
		UIMessageBox.ShowMessageOk(StringUtility.Localize((int)GameProtocol.StringDef.STR_HINT, "提示"),
		                           StringUtility.Localize((int)GameProtocol.StringDef.STR_CLUB_SHARE_SUCCESS, "分享成功！"), null, null, null, null);
	}

}
