using GameProtocol;
using UnityEngine;

/// <summary>
/// A club row of the search results (UISearch); a tap shows the club's details, asked again from
/// the server (GetClubInfo) so they are up to date.
/// </summary>
public class Search_Club : MonoBehaviour
{
	public UILabel ul_Name;
	public UILabel ul_ID;
	public UILabel ul_MemberNum;
	public UILabel ul_City;
	public UIPortraitComponent Portrait;

	private ClubBaseInfo m_ClubInfo;

	public void init(ClubBaseInfo info)
	{
		m_ClubInfo = info;
		ul_Name.text = info.club_name;
		ul_ID.text = string.Format("ID：{0}", info.club_id);
		CfgDef.CFG_Shop shop = Singleton<ConfStore>.Instance.GetClubLevelItem(info.club_lvl);
		ul_MemberNum.text = shop != null ? string.Format("{0}/{1}", info.num, shop.m_C1_A) : info.num.ToString();
		ul_City.text = Singleton<ConfCity>.Instance.GetCityName(info.club_city);
		if (Portrait)
		{
			Portrait.SetPortrait(info.club_icon, true);
		}
	}

	void OnClick()
	{
		UIClub club = UIFormManager.GetForm<UIClub>();
		if (m_ClubInfo == null || club == null)
		{
			return;
		}
		ClubUtility.SelectSearchClub = m_ClubInfo;
		club._ReShowClubUI(UITypeEnum.Club_Search);
		// 详情页返回到搜索结果
		club.uiClub_SearchInfo.init(1);
		ClubProtocol.SendGetClubInfo(m_ClubInfo.club_id);
	}
}
