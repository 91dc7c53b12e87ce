using UnityEngine;

/// <summary>
// !!!====俱乐部战绩 成员===
/// </summary>
public class UIClubHistoryMember : MonoBehaviour {
	public UILabel lbWeekday;
	/// <summary>
	/// Left empty for rows that continue the same day as the row above.
	/// </summary>
	public UILabel lbDate;
	public UILabel lbTime;
	public UILabel lbRoomName;
	public UILabel lbDesc;
	public UILabel lbTimes;
	public UILabel lbHandsNum;

	/// <summary>
	/// Game id sent in GetGameRecord_Req when this row is tapped.
	/// </summary>
	public long iGameID;

	// 图片 头像
	public UIPortraitComponent Portrait;

	public UISprite spGameType;

	// Use this for initialization
	void Start () 
	{
	}

	public void initPor(GameProtocol.HistoryRecord_InClub hr)
	{
		if (Portrait)
		{
			Portrait.SetPortrait(hr.icon, true);
		}
	}
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// 按钮： 加载 战绩 详细信息
	/// </summary>
	public void OnBtnReqDetail()
	{
		GameProtocol.GetGameRecord_Req req = new GameProtocol.GetGameRecord_Req();
		req.game_id = iGameID;
		// Wait block shows for up to 8 seconds while the reply is awaited.
		UIWaitBlock.ShowUI(StringUtility.Localize((int)GameProtocol.StringDef.STR_HAND_RECORD_WAITING_SERVER_REPLY, "获取战绩详情..."), 8.0f, true, false, true);
		NetUtility.Send(req);
	}
}
