/*
 * Shows one club entry with its portrait, name, member count over the cap from its level config,
 * and city. It also shows a row of stars or crowns built from the club's level. In join mode a tap
 * opens the club search view for this club. In share mode a tap first checks whether the viewed
 * role is already a member, then asks for confirmation. The message box calls OnShare, which sends
 * the share request only when the answer is ok.
 */
using UnityEngine;

/// <summary>
/// 俱乐部 列表物件 的挂载脚本
/// </summary>
public class UIClubList_Item : MonoBehaviour 
{

	public UIClubList mClubList;

	public UILabel ul_Name;

	public UILabel ul_MeNum;

	public GameObject go_Star;

	public UILabel ul_City;

	private GameProtocol.ClubBaseInfo ClubInfo;

    public UIPortraitComponent Portrait;

	public void init(GameProtocol.ClubBaseInfo _club_info)
	{
		if (Portrait)
		{
			Portrait.SetPortrait(_club_info.club_icon, true);
		}
		ClubInfo = _club_info;
		if (ClubInfo != null)
		{
			ul_Name.text = _club_info.club_name;
			CfgDef.CFG_Shop _lvlCfg = Singleton<ConfStore>.Instance.GetClubLevelItem(_club_info.club_lvl);
			if (_lvlCfg != null)
			{
				// The cap comes from the level config's m_C1_A field. If there is no config for
				// the level, the label is left unchanged.
				ul_MeNum.text = string.Format("{0}/{1}", _club_info.num, _lvlCfg.m_C1_A);
			}
			ul_City.text = Singleton<ConfCity>.Instance.GetCityName(_club_info.club_city);	
		}
		// 换 星星 皇冠 的图片
		int CrownOrStar = 1;
		string star_sp = string.Empty;
		// Values above 10 show crowns with a count of value % 10, so 13 gives three crowns. Other
		// values show that many stars.
		if (ClubManager.Instance.ClubLvlChange(_club_info.club_lvl) > 10)
		{
			star_sp = "club_crown";
			CrownOrStar = ClubManager.Instance.ClubLvlChange(_club_info.club_lvl) % 10;
		}
		else
		{
			star_sp = "Star";
			CrownOrStar = ClubManager.Instance.ClubLvlChange(_club_info.club_lvl);
		}
		UISprite usStar = go_Star.GetComponent<UISprite>();
		if (usStar != null)
		{
			usStar.spriteName = star_sp;
			usStar.MakePixelPerfect();
		}
		GameObject _gf = GameObject.Find("GameFramework");
		UIAnim _uian = _gf.GetComponent<UIAnim>();
		// UIAnim receives the star object, its parent and the count that decides how many icons
		// appear.
		_uian.CreateMoreObj(go_Star, go_Star.transform.parent.gameObject, CrownOrStar , true, 0, -1);
	}

	// 按俱乐部 入口
	public void btnClubItem()
	{
		if (mClubList.mInType == 0)
		{
			if (ClubInfo != null)
			{
				// The club is stored before UIClub opens, so the search view can read it.
				ClubUtility.SelectSearchClub = ClubInfo;
			}
			UIClub _uic = UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);
			if (_uic)
			{
				_uic._ReShowClubUI(UITypeEnum.Club_Search);
			}
			UIClub_SearchInfo _usfi = FindObjectOfType(typeof(UIClub_SearchInfo)) as UIClub_SearchInfo;
			if (_usfi)
			{
				_usfi.init(3);
			}
		}
		else
		{
			// Uses the role id that the list holds for the role being viewed.
			GameProtocol.RoleInfoInClub _member = ClubManager.Instance.GetClubMember(ClubInfo.club_id, mClubList.mCurSeeRoleID);
			if (_member != null)
			{
				UIMessageBox.ShowMessageOk(StringUtility.Localize((int)GameProtocol.StringDef.STR_HINT, "提示"),
				                           StringUtility.Localize((int)GameProtocol.StringDef.STR_CLUB_IN_THIS_CLUB, "玩家已在该俱乐部中！"), null, null, null, null);
				return;
			}

			// The message box calls OnShare on this object by its name, so the method name must
			// stay the same.
			UIMessageBox.ShowMessage(StringUtility.Localize((int)GameProtocol.StringDef.STR_HINT, "提示"),
			                         string.Format(StringUtility.Localize((int)GameProtocol.StringDef.STR_CLUB_IS_SHAER, "是否向{0}分享俱乐部“{1}”"), mClubList.mCurSeeRoleName, ClubInfo.club_name), gameObject, "OnShare", null);
		}
	}

	public void OnShare(UIMessageBox.Message msg)
	{
		if (msg.result == UIMessageBox.eResult.ok)
		{
			GameProtocol.ShareClub_Req _req = new GameProtocol.ShareClub_Req();
			_req.role_id = mClubList.mCurSeeRoleID;
			_req.club_id = ClubInfo.club_id;

			// Sent only after the user confirms with ok.
			NetUtility.Send<GameProtocol.ShareClub_Req>(_req, -1, 10, string.Empty);
		}
	}
}
