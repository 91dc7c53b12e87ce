/*
 * InitCommpentState is the main entry point. It stamps the seat number on the PlayerDeskInfo,
 * redraws it from RoomMgr's PosInfo, records whether the occupant is in the hand, and decides
 * whether the empty-seat button shows. Clicks on the empty seat or on the head go to the open
 * UIGame form. The poker and style calls simply pass through to PlayerPocker.
 */
using CfgDef;
using GameProtocol;
using UnityEngine;

/// <summary>
/// 牌桌上的一个座位：坐了人显示 mPlayerInfo 和手牌，空位显示入座按钮，留座离桌显示 goKeepPos。
/// 自己的大座位（UIGame.mMainRoleItem）也是它，另记自己亮了哪几张牌。
/// </summary>
public class PlayerItem : MonoBehaviour
{
	public PlayerDeskInfo mPlayerInfo;
	public PlayerPocker mPlayerPocker;
	public GameObject goSitDown;		// 空位：点击入座
	public GameObject goKeepPos;		// 留座离桌

	/// <summary>
	/// Set by InitCommpentState: Play only when someone sits here with a nonzero status.
	/// </summary>
	public UIGame.eumRoomStats mSeatState = UIGame.eumRoomStats.UserState_NoPlay;
	// 自己亮出的牌
	public bool isShowPoker1;
	public bool isShowPoker2;
	public bool isShowOmhaPoler1;
	public bool isShowOmhaPoler2;
	public bool isShowOmhaPoler3;
	public bool isShowOmhaPoler4;

	void Awake()
	{
		// Both overlays start hidden until InitCommpentState or the keep-seat calls decide
		// otherwise.
		goKeepPos.SetActive(false);
		goSitDown.SetActive(false);
		UIEventListener.Get(goSitDown).onClick = OnClickSitDown;
		UIEventListener.Get(mPlayerInfo.spPlayerHead.gameObject).onClick = OnClickHead;
	}

	void OnClickSitDown(GameObject go)
	{
		UIGame game = UIFormManager.GetForm<UIGame>();
		if (game != null)
		{
			// Opens the buy-in for this seat number, which InitCommpentState sets from posid.
			game.ShowAddBet(mPlayerInfo.mIdx);
		}
	}

	// 点头像看玩家信息
	void OnClickHead(GameObject go)
	{
		UIGame game = UIFormManager.GetForm<UIGame>();
		if (game != null && mPlayerInfo.mPlayer != null)
		{
			game.ShowOtherRoleInfo(mPlayerInfo.mPlayer.id);
		}
	}

	// 座位 posid 的状态：role 为空是空位，bShowSitDown 时（自己没坐下）显示入座按钮
	public void InitCommpentState(int posid, RoleInfoInRoom role, bool bShowSitDown)
	{
		mPlayerInfo.mIdx = posid;
		mPlayerInfo.mPlayerDeskIdx = posid;
		PosInfo pos = Singleton<RoomMgr>.Instance.GetPosInfoByPosID(posid);
		mPlayerInfo.SetInfo(pos, role);
		// A nonzero roleStatus means the occupant was dealt into the current hand.
		bool isPlay = role != null && pos != null && pos.roleStatus != 0;	// 发了牌的
		mSeatState = isPlay ? UIGame.eumRoomStats.UserState_Play : UIGame.eumRoomStats.UserState_NoPlay;
		// For example, an empty seat with bShowSitDown true still shows no button if the main
		// player already has a seat elsewhere.
		goSitDown.SetActive(role == null && bShowSitDown && Singleton<RoomMgr>.Instance.PlayerMainIsSitDown() == -1);
		if (role == null)
		{
			goKeepPos.SetActive(false);
			// A vacated seat also drops any cards and show marks left by the previous occupant.
			mPlayerPocker.HideAll();
		}
	}

	// 自己站起：座位变回空位
	public void RushZreoState(int posid)
	{
		InitCommpentState(posid, null, true);
	}

	public void ShowSitDownBtn()
	{
		// Shows goKeepPos; HideKeepPosinfo hides it again.
		goKeepPos.SetActive(true);
	}

	public void HideKeepPosinfo()
	{
		goKeepPos.SetActive(false);
	}

	public void MovePlayerDeskInfo(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void ShowPokerSuccess(int show1, int show2)
	{
		// -1 marks a card the player has shown; for example, ShowPokerSuccess(-1, 5) lights only
		// the first eye.
		mPlayerPocker.spEye1.gameObject.SetActive(show1 == -1);
		mPlayerPocker.spEye2.gameObject.SetActive(show2 == -1);
	}

	public void ShowOmahaPokerSuccess(int show1, int show2, int show3, int show4)
	{
		mPlayerPocker.spOmahaEye1.gameObject.SetActive(show1 == -1);
		mPlayerPocker.spOmahaEye2.gameObject.SetActive(show2 == -1);
		mPlayerPocker.spOmahaEye3.gameObject.SetActive(show3 == -1);
		mPlayerPocker.spOmahaEye4.gameObject.SetActive(show4 == -1);
	}

	public void ChanrePokerBackStyle(eumTableStyle style)
	{
		mPlayerPocker.ChanrePokerBackStyle(style);
	}

	public void ChanrePokerStyle(eumPokerStyle style, UIAtlas atlas)
	{
		mPlayerPocker.ChanrePokerStyle(style, atlas);
	}
}
