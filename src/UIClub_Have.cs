using System.Collections.Generic;
using GameProtocol;
using UnityEngine;

/// <summary>
/// The lobby's club tab when the player has clubs: a row a club (name, members, unread count);
/// a tap opens the club's home page. A club with news moves to the top. Above the list, as on
/// UIClub_None, a club is created or searched to join.
/// </summary>
public class UIClub_Have : MonoBehaviour
{
	public UIGrid ClubGrid;
	public GameObject ClubItem;		// 行模板

	private Dictionary<int, GameObject> m_dicItem = new Dictionary<int, GameObject>();

	public void _Show()
	{
		ClubItem.SetActive(false);
		CleanClub_List();
		foreach (ClubBaseInfo info in ClubManager.Instance.GetClubList().Values)
		{
			GameObject go = NGUITools.AddChild(ClubGrid.gameObject, ClubItem);
			go.name = info.club_id.ToString();
			go.SetActive(true);
			UIEventListener.Get(go).onClick = OnClickClub;
			m_dicItem[info.club_id] = go;
			UpdateItem(go, info);
		}
		ClubGrid.Reposition();
	}

	public void CleanClub_List()
	{
		foreach (GameObject go in m_dicItem.Values)
		{
			go.SetActive(false);
			Destroy(go);
		}
		m_dicItem.Clear();
	}

	// 俱乐部有新动静：刷新它的行并移到最前
	public void OnRepositionNow(int club_id)
	{
		GameObject go;
		ClubBaseInfo info = ClubManager.Instance.GetCurClubInfo(club_id);
		if (info == null || !m_dicItem.TryGetValue(club_id, out go))
		{
			return;
		}
		UpdateItem(go, info);
		go.transform.SetAsFirstSibling();
		ClubGrid.Reposition();
	}

	private void UpdateItem(GameObject go, ClubBaseInfo info)
	{
		string text = info.club_name;
		CfgDef.CFG_Shop shop = Singleton<ConfStore>.Instance.GetClubLevelItem(info.club_lvl);
		if (shop != null)
		{
			text += string.Format("  {0}/{1}", info.num, shop.m_C1_A);
		}
		NewsMsg news = ClubManager.Instance.GetClubNews(info.club_id);
		if (news != null && news.chat_num + news.Admin_num > 0)
		{
			text += string.Format("  ({0})", news.chat_num + news.Admin_num);
		}
		go.GetComponent<UILabel>().text = text;
	}

	public void btnCreateClub()
	{
		CityMgr.SelectCity = null;
		ClubManager.Instance.CurClubType = UITypeEnum.Create_Have;
		UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP);
	}

	public void btnJoinClub()
	{
		ClubManager.Instance.CurClubType = UITypeEnum.Club_Join;
		Singleton<ConfCity>.Instance.CurLevel = 0;
		UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP);
	}

	private void OnClickClub(GameObject go)
	{
		ClubUtility.SelectClubID = int.Parse(go.name);
		ClubManager.Instance.CurClubType = UITypeEnum.Club_chat;
		UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP, UIForm.ShowHideDirection.right_in);
	}
}
