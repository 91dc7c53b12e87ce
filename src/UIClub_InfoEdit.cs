using GameProtocol;
using UnityEngine;

/// <summary>
/// The club's data page reached from its info page (icon or edit button): name, intro and city as
/// the club has them; the city can be chosen again in UICity.
/// </summary>
public class UIClub_InfoEdit : MonoBehaviour
{
	public UIInput uin_Name;
	public UIInput uin_Intro;
	public UILabel ul_City;
	public UIPortraitComponent Portrait;
	public GameObject btnCity;
	public GameObject btnBack;

	void Awake()
	{
		UIEventListener.Get(btnCity).onClick = OnClickCity;
		UIEventListener.Get(btnBack).onClick = OnClickBack;
		EventDelegate.Add(uin_Intro.onSubmit, OnSubmitIntro);
	}

	// 修改简介：create_switch 为 -1 表示不改审核开关
	private void OnSubmitIntro()
	{
		NetUtility.Send(new ModifyClubInfo_Req { club_id = ClubUtility.SelectClubID, create_switch = -1, intro = uin_Intro.value });
	}

	public void _Show()
	{
		ClubBaseInfo info = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
		if (info == null)
		{
			return;
		}
		uin_Name.value = info.club_name;
		uin_Intro.value = info.intro;
		// 资料页打开时已把俱乐部所在城市记为选中的城市
		ul_City.text = CityMgr.SelectCity != null ? CityMgr.SelectCity.m_Name : Singleton<ConfCity>.Instance.GetCityName(info.club_city);
		if (Portrait)
		{
			Portrait.SetPortrait(info.club_icon, true);
		}
	}

	public void SetCity(CfgDef.CFG_City tCity)
	{
		ul_City.text = tCity.m_Name;
	}

	// 改名成功的提示框点了确定
	public void SuccessReviseClubName(UIMessageBox.Message msg)
	{
		OnClickBack(null);
	}

	private void OnClickCity(GameObject go)
	{
		UIFormManager.OpenForm<UICity>(UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, true);
	}

	private void OnClickBack(GameObject go)
	{
		UIClub club = UIFormManager.GetForm<UIClub>();
		if (club)
		{
			club._ReShowClubUI(UITypeEnum.Club_Admin);
		}
	}
}
