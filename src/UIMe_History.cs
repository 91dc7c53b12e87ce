using UnityEngine;

/// <summary>
/// The main role's game history: recent games (OnPush, type 0) or by month (OnOldMonthPush). The
/// replies carry no records in this protocol, so a reply shows the empty page under its title.
/// </summary>
public class UIMe_History : UIForm
{
	public GameObject NoneInfo;
	public UILabel lbTitle;

	public void OnPush(GameProtocol.GetHistoryRecord_Res res, int iType)
	{
		lbTitle.text = iType == 0 ? StringUtility.Localize(20000139, "最近战绩") : StringUtility.Localize(20000141, "战绩");
		NoneInfo.SetActive(true);
	}

	public void OnOldMonthPush(GameProtocol.GetRoleHistoryRecordGeneral_Res res)
	{
		lbTitle.text = StringUtility.Localize(20000143, "按月战绩");
		NoneInfo.SetActive(true);
	}
}
