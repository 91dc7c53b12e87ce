/*
 * Edits the selected club's name, intro and city. _Show fills the fields from ClubManager's cached
 * ClubBaseInfo. Each submit, or a city chosen in UICity, sends its own request straight away:
 * ModifyClubName_Req for the name, ModifyClubInfo_Req for the rest. Leaving always returns the
 * club form to its admin panel.
 */
using GameProtocol;
using UnityEngine;

/// <summary>
/// The club's data page reached from its info page (icon or edit button): name, intro and city as
/// the club has them; a typed name or intro, or a city chosen again in UICity, is sent at once.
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
		EventDelegate.Add(uin_Name.onSubmit, OnSubmitName);
		EventDelegate.Add(uin_Intro.onSubmit, OnSubmitIntro);
	}

	// 修改名字：与创建俱乐部时一样检查，ModifyClubName_Res 回来提示
	private void OnSubmitName()
	{
		// Checks run in order (empty, filtered words, then byte length over 16) and the first
		// failure shows its message; nothing is sent unless all pass.
		string strName = uin_Name.value;
		if (string.IsNullOrEmpty(strName))
		{
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030092, "请为您的俱乐部取个名！"));
			return;
		}
		if (Singleton<WordFilterMgr>.Instance.IsFilted(strName))
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000128, "有非法字符,请检查后重新输入"));
			return;
		}
		if (StringUtility.LengthOfByte(strName) > 16)
		{
			UIMessageBox.ShowMessageOk(StringUtility.Localize(20000020, "提示"), StringUtility.Localize(30030005, "名字超长"));
			return;
		}
		NetUtility.Send(new ModifyClubName_Req { club_id = ClubUtility.SelectClubID, club_name = strName });
	}

	// 修改简介：create_switch 为 -1 表示不改审核开关
	private void OnSubmitIntro()
	{
		// Sent on every submit, even when the intro is empty or unchanged.
		NetUtility.Send(new ModifyClubInfo_Req { club_id = ClubUtility.SelectClubID, create_switch = -1, intro = uin_Intro.value });
	}

	public void _Show()
	{
		ClubBaseInfo info = ClubManager.Instance.GetCurClubInfo(ClubUtility.SelectClubID);
		// Without cached info the fields keep whatever they showed before.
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
		// The label changes before any server reply, and it is not reverted here if the request
		// fails.
		ul_City.text = tCity.m_Name;
		// 选了城市就提交，简介和审核开关不变
		NetUtility.Send(new ModifyClubInfo_Req { club_id = ClubUtility.SelectClubID, create_switch = -1, club_city = tCity.m_ID });
	}

	// 改名成功的提示框点了确定
	public void SuccessReviseClubName(UIMessageBox.Message msg)
	{
		// The message box result is ignored; closing acts the same as pressing back.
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
