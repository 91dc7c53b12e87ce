using GameProtocol;
using UnityEngine;

/// <summary>
/// The phone's contacts, to invite to a club (type 1, from the member list of initData's club);
/// the contacts come with LoadMobileInfos, a share ends with "分享成功！".
/// </summary>
public class UIMailList : UIForm
{
	public UILabel ul_Title;
	public GameObject NoneInfo;		// 没有联系人
	public GameObject btnBack;

	void Awake()
	{
		UIEventListener.Get(btnBack).onClick = go => OnClose();
	}

	public void initData(int type, ClubBaseInfo club)
	{
		ul_Title.text = club != null ? club.club_name : string.Empty;
		NoneInfo.SetActive(true);
	}

	// 通讯录到了（消息里还没有联系人）
	public void OnLoadMobileInfos(LoadMobileInfos_Res res)
	{
		NoneInfo.SetActive(true);
	}

	public void OnShareClub()
	{
		UIMessageBox.ShowMessageOk(StringUtility.Localize((int)StringDef.STR_HINT, "提示"),
			StringUtility.Localize((int)StringDef.STR_CLUB_SHARE_SUCCESS, "分享成功！"));
	}
}
