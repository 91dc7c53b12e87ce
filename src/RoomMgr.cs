/*
 * Holds every known RoomInfo keyed by room id, plus per-hand betting state for the room currently
 * entered (CurrentRoomid, -1 when none). Handlers first update stored data, then check IsCurRoom,
 * which also decides whether to animate, and notify listeners, so listeners always read
 * already-updated state. Whole-room snapshots go through SetRoomInfo, which detects a new hand and
 * recomputes the round's highest bet. Deals, bets and settlements patch seats in place. Reviews,
 * shown seats and the 7-2 result are per room and cleared when a different room is entered.
 */
using System.Collections.Generic;
using CfgDef;
using GameProtocol;
using UnityEngine;

/// <summary>
/// 当前牌局的数据：ClientMsgHandler 把房间消息交给这里，这里更新房间、座位、底池，再通知牌桌界面（Listener）。
/// 座位号从 0 开始；PosInfo.num 是本轮下注，PosInfo.bet 是本局下注，RoleInfoInRoom.jetton 是桌上剩余筹码。
/// </summary>
public class RoomMgr : Singleton<RoomMgr>
{
	// 牌桌界面（UIGame）
	public interface Listener
	{
		void OnEnterRoom();
		void OnRoomInfoChange(int iMsgTime);
		void OnPlayerOper(int posid, OperType type, int num, int iMsgTime);
		void OnDealPokers(GameStatus type, List<int> cards, int iMsgTime);
		void OnSitDown(int posid, bool isMainRole);
		void OnBuyJettonsChange(int posid, bool isMainRole);
		void OnEndCurrentGame(List<SettltNode> result, int iMsgTime, int insurance_result, int iHandNum);
		void OnRoleOper(OptionType mtype, bool isMainRole, int mOperRoleid, int mPosID, bool isNote);
		void OnCreaterOption(OperTypeByHouseOwner mOper, bool isCreater);
		void OnOtherPlayerEnterGame();
		void OnRushBlackList(int itype, RoleInfoInRoom mrole, bool isNote);
		void OnChangeTalkStatus();
		void OnAddTimesOper(int iTimes, int iTomeOut, int posid);
		void OnShowPokerRes(int iWhich, bool isshow);
		void OnOtherRoleShowHand(int ipos, int ihand1, int ihand2, int ihand3, int ihand4, int iMsgTime);
		void UpdateStraddleInfo();
		void OnUpdateSelfGoldChange();
		void OnCreaterOperRoleMaxBuy(RoleInfoInRoom mRole, int iOldMax);
		void OnCleanTempDate();
		void OnChatAction(int iFromPos, int iToPos, int id, string strRoleName);
		void SetOption(RoomOptions options);
		void NoteGameOver(RoomRecord mResult);
		void ShowTopNote(int iTime);
		void CloseITTips();
		void OnDeuceSeven(BCDeuceSeven dsInfo);
		void NoteShowRubPoker(RubBegin RubBeginInfo);
		void NoteHideRubPoker();
		void NoteChangePokerBGPos(RubChangeCardPos newpos);
		void OnReviewAdd();
		void OnCloseUi();
	}

	public int CurrentRoomid = -1;
	public RoleInfoInRoom mMainRoleInfoInRoom;		// 自己在当前房间的信息
	public int m_HeightBlind;						// 本轮最高下注
	public int m_LastRaiseNum;						// 本轮最后一次完整加注的幅度（最小加注用）
	public int m_StraddlePos = -1;					// 本局 straddle 的座位
	public bool isShowAnition = true;				// 最近的消息是刚发生的，播动画
	public bool isUIGameMovePos;					// 座位正在旋转
	// 预操作（看或弃、跟注、跟任何注）
	public bool isShowAudo;							// 本轮已显示过预操作
	public int m_OperIdx;
	public AduoOper m_OperType = AduoOper.NONE;
	public int m_AudoAddNum;

	private List<Listener> lstListener = new List<Listener>();
	private Dictionary<int, RoomInfo> m_dicRoom = new Dictionary<int, RoomInfo>();
	private int m_LastRaisePos = -1;
	private int m_AddTimes;							// 本局自己加时的次数
	private List<int> m_lstShowPos = new List<int>();	// 本局亮过牌的座位
	private BCDeuceSeven m_TempDeuceSeven;			// 收到还没播的 7-2
	private BCDeuceSeven m_CurDeuceSeven;			// 本局的 7-2
	private List<CFG_ReView> m_lstReview = new List<CFG_ReView>();

	public void AddListener(Listener lsn)
	{
		// Registering the same listener twice is ignored, so each gets one call per event.
		if (!lstListener.Contains(lsn))
		{
			lstListener.Add(lsn);
		}
	}

	public void RemoveListener(Listener lsn)
	{
		lstListener.Remove(lsn);
	}

	private void Notify(System.Action<Listener> call)
	{
		// Iterates a copy, so a listener may unregister itself inside a callback without breaking
		// the loop.
		foreach (Listener lsn in lstListener.ToArray())
		{
			call(lsn);
		}
	}

	// 消息是否属于当前房间；顺便记下要不要播动画
	private bool IsCurRoom(int roomIdx, int iMsgTime = -1)
	{
		// Only callers passing a message time update isShowAnition; calls without one leave the
		// previous value.
		if (iMsgTime >= 0)
		{
			isShowAnition = StringUtility.isShowAnimtion(iMsgTime);
		}
		// Always false while no room is entered, even when roomIdx is -1.
		return CurrentRoomid != -1 && roomIdx == CurrentRoomid;
	}

	#region 查询
	public RoomInfo GetRoomInfoByRoomID(int roomid = -1)
	{
		RoomInfo info;
		// -1 means the current room; an unknown id yields null.
		m_dicRoom.TryGetValue(roomid == -1 ? CurrentRoomid : roomid, out info);
		return info;
	}

	public RoomOptions GetCurrentRoomOptions()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.option : null;
	}

	public PotInfo GetCurrentPotInfo()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.potinfo : null;
	}

	public GameStatus GetCurrentGameStatus()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.game_status : GameStatus.STATUS_NONE;
	}

	public RoomStatus GetCurrentRoomStatus()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		// With no room the status reads as waiting.
		return room != null ? (RoomStatus)room.room_status : RoomStatus.RST_Waitting;
	}

	public int GetClubIDInRoom()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.club_id : 0;
	}

	// 牌局的唯一号：房间号
	public long GrtCurSoleID
	{
		get { return CurrentRoomid; }
	}

	public CFG_BetSet GetBlindConf()
	{
		RoomOptions option = GetCurrentRoomOptions();
		return option != null ? Singleton<ConfBlindSet>.Instance.GetConfByIDX(option.para_id) : null;
	}

	public int GetSmallBlind()
	{
		CFG_BetSet conf = GetBlindConf();
		return conf != null ? conf.m_SmallBlind : 0;
	}

	public int GetRoomBigBlind()
	{
		CFG_BetSet conf = GetBlindConf();
		return conf != null ? conf.m_BigBlind : 0;
	}

	// 买入滑动条一格：50 个大盲
	public int GetMinBuyBlind()
	{
		// Example: a big blind of 20 gives steps of 1000; with no blind config it is 0.
		return 50 * GetRoomBigBlind();
	}

	public PosInfo GetPosInfoByPosID(int posid, int roomid = -1)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomid);
		return room != null ? room.pos.Find(p => p.posid == posid) : null;
	}

	public PosInfo GetPosInfoByRoleIDNoRoomInfo(int roleid)
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null && roleid != 0 ? room.pos.Find(p => p.roleid_cur == roleid) : null;
	}

	// 本局坐过、已经离座的座位
	public PosInfo GetPosInfoWherePre(int roleid)
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null && roleid != 0 ? room.pos.Find(p => p.roleid_pre == roleid) : null;
	}

	public RoleInfoInRoom GetRoleInfoByRoleID(int roleid)
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.roleinfo.Find(r => r.id == roleid) : null;
	}

	public List<PosInfo> GetAllPlayerWhoHaveBet()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null ? room.pos.FindAll(p => p.bet > 0) : new List<PosInfo>();
	}

	// 自己的座位，没坐下为 -1
	public int PlayerMainIsSitDown()
	{
		return mMainRoleInfoInRoom != null ? mMainRoleInfoInRoom.position : -1;
	}

	public bool isMainRoleOper()
	{
		RoomInfo room = GetRoomInfoByRoomID();
		return room != null && PlayerMainIsSitDown() != -1 && room.oper_pos == PlayerMainIsSitDown();
	}

	// 本轮最后一次完整加注是自己的：别人只是不足额全下，自己不能再加注
	public bool GetMainRoleIsLastTrunRaiseNum
	{
		get { return PlayerMainIsSitDown() != -1 && m_LastRaisePos == PlayerMainIsSitDown(); }
	}

	// 本局自己加时的次数
	public int AddTimes
	{
		get { return m_AddTimes; }
	}

	public bool PosIsShowPoker(int posid)
	{
		return m_lstShowPos.Contains(posid);
	}

	// 房间里没有语音：没有记录
	public byte[] GetPeopleLastVoicse(int roleid)
	{
		return null;
	}

	/// <summary>
	/// 服务器座位号在界面上的位置：iFirstServerIdx 是第 0 格显示的座位（坐下后是自己的座位），
	/// 其余按座位号顺时针排。例：6 人桌自己坐 4 号，则 4→0，5→1，0→2。
	/// </summary>
	public int GetClientPosIdxByServerPosIdx(int iFirstServerIdx, int iServerIdx)
	{
		RoomInfo room = GetRoomInfoByRoomID();
		// Seat count comes from the current room; with no room or no seats n is 1, so every seat
		// maps to 0.
		int n = room != null && room.pos.Count > 0 ? room.pos.Count : 1;
		// C#'s % keeps the dividend's sign, so the inner result can be negative; n is added before
		// the second %. E.g. 9 seats, first 7, seat 2: (2-7)%9 = -5, +9 = 4, %9 = 4.
		return ((iServerIdx - iFirstServerIdx) % n + n) % n;
	}
	#endregion

	#region 进出房间
	// 凭邀请码进房间
	public void SendEnterRoom(int invitation_code)
	{
		EnterRoom_Req req = new EnterRoom_Req();
		req.invitation_code = invitation_code;
		UIWaitBlock.ShowUI(StringUtility.Localize(20000137, "获取房间数据..."));
		NetUtility.Send(req);
	}

	public void OnCreateRoom(int invitation_code, RoomInfo info)
	{
		EnterRoom(info);
	}

	public void OnEnterGame(int room_id, RoomInfo info)
	{
		// Resets LoginMgr's stored invitation code to -1 whenever this response arrives, even if
		// info is null.
		LoginMgr.iTempInvitationCode = -1;
		if (info != null && info.roomid == 0)
		{
			info.roomid = room_id;
		}
		EnterRoom(info);
	}

	private void EnterRoom(RoomInfo info)
	{
		if (info == null)
		{
			return;
		}
		// Per-room history is cleared only when switching rooms; re-entering the same room keeps
		// its reviews, shown seats and 7-2 result.
		if (info.roomid != CurrentRoomid)
		{
			m_lstReview.Clear();
			m_CurDeuceSeven = null;
			m_TempDeuceSeven = null;
			m_lstShowPos.Clear();
		}
		// Must be set before SetRoomInfo, which resolves the main role and betting state only for
		// the current room.
		CurrentRoomid = info.roomid;
		SetRoomInfo(info);
		UIFormManager.OpenForm<UIGame>(UILayerType.LATER_UP);
		Notify(l => l.OnEnterRoom());
	}

	private void LeaveRoom()
	{
		// Stored RoomInfo entries stay in the dictionary; only the current-room pointers and the
		// round high are reset.
		CurrentRoomid = -1;
		mMainRoleInfoInRoom = null;
		m_HeightBlind = 0;
	}

	// 新的房间数据：整张替换，再算自己和本轮最高下注
	private void SetRoomInfo(RoomInfo info)
	{
		// The previous entry is read before it is replaced so the change into shuffle status can
		// be detected.
		RoomInfo old = GetRoomInfoByRoomID(info.roomid);
		if (info.potinfo == null)
		{
			info.potinfo = new PotInfo();
		}
		m_dicRoom[info.roomid] = info;
		if (info.roomid != CurrentRoomid)
		{
			// Rooms other than the current one are only stored.
			return;
		}
		mMainRoleInfoInRoom = info.roleinfo.Find(r => r.id == AvatarUtility.GetPlayerID());
		// A new hand starts only on the change into GST_Shuffle, so repeated snapshots during
		// shuffle do not reset hand state again.
		if (info.game_status == GameStatus.GST_Shuffle && (old == null || old.game_status != GameStatus.GST_Shuffle))
		{
			NewHand();
		}
		// The round high is recomputed as the largest current-round bet, e.g. seats with 10, 40
		// and 0 give 40.
		m_HeightBlind = 0;
		foreach (PosInfo pos in info.pos)
		{
			m_HeightBlind = Mathf.Max(m_HeightBlind, pos.num);
		}
	}

	private void NewHand()
	{
		m_AddTimes = 0;
		m_lstShowPos.Clear();
		m_CurDeuceSeven = null;
		m_TempDeuceSeven = null;
		m_StraddlePos = -1;
		m_OperIdx = 0;
		m_OperType = AduoOper.NONE;
		m_AudoAddNum = 0;
		NewRound();
	}

	// 新一轮下注：上一轮的下注进了底池
	private void NewRound()
	{
		// The minimum raise restarts at the big blind, e.g. with a big blind of 10 the first raise
		// must add at least 10 over the high.
		m_LastRaiseNum = GetRoomBigBlind();
		m_LastRaisePos = -1;
		isShowAudo = false;
	}

	public void OnEnterRoom(int roomIdx, RoleInfoInRoom info)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (room == null || info == null)
		{
			return;
		}
		// Removing any existing entry for this id first keeps one entry per player when a player
		// re-enters.
		room.roleinfo.RemoveAll(r => r.id == info.id);
		room.roleinfo.Add(info);
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.OnOtherPlayerEnterGame());
		}
	}

	public void OnBroadcastRoomInfo(int roomIdx, int type, RoomInfo roominfo, int why, int time)
	{
		if (roominfo == null)
		{
			return;
		}
		// The room id from the message is stamped on the body before it is stored.
		roominfo.roomid = roomIdx;
		SetRoomInfo(roominfo);
		if (IsCurRoom(roomIdx, time))
		{
			Notify(l => l.OnRoomInfoChange(time));
		}
	}

	public void OnRoomClose(int roomIdx)
	{
		if (IsCurRoom(roomIdx))
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000200, "牌局已结束"));
			Notify(l => l.OnCloseUi());
			LeaveRoom();
		}
		// The entry is removed for any room id, current or not.
		m_dicRoom.Remove(roomIdx);
	}

	public void OnGameEnd(int roomIdx, RoomRecord result)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (room != null)
		{
			// Status is updated for any known room; saving the review file and notifying happen
			// only for the current one.
			room.room_status = (int)RoomStatus.RST_GameOver;
		}
		if (IsCurRoom(roomIdx))
		{
			KeepReviewFile(result);
			Notify(l => l.NoteGameOver(result));
		}
	}

	// 牌局结束：本局的回顾文件存到战绩的手牌详情读的地方（UIStatistics：TorsaBex/玩家_开始时间_房间）
	private void KeepReviewFile(RoomRecord result)
	{
		// Must run while CurrentRoomid is still the ended room, because the source file name is
		// built from it.
		string strFile = GetLocalFileName();
		if (result == null || !System.IO.File.Exists(strFile))
		{
			return;
		}
		string strFold = UnityPlatformUtils.GetPersistPath() + "TorsaBex/";
		System.IO.Directory.CreateDirectory(strFold);
		// Overwrites any existing copy with the same player, start time and room.
		System.IO.File.Copy(strFile, strFold + AvatarUtility.GetPlayerID() + "_" + result.starttime + "_" + result.roomid, true);
	}
	#endregion

	#region 座位、筹码
	public void OnPlayerSitDownRes(int roomIdx, int pos, int time)
	{
		if (IsCurRoom(roomIdx, time) && mMainRoleInfoInRoom != null)
		{
			SitDown(mMainRoleInfoInRoom, pos);
			Notify(l => l.OnSitDown(pos, true));
		}
	}

	public void OnOtherRoleSitDown(int roomIdx, int topos, int roleid)
	{
		RoleInfoInRoom role = GetRoleInfoByRoleID(roleid);
		if (IsCurRoom(roomIdx) && role != null)
		{
			SitDown(role, topos);
			Notify(l => l.OnSitDown(topos, role == mMainRoleInfoInRoom));
		}
	}

	private void SitDown(RoleInfoInRoom role, int posid)
	{
		role.position = posid;
		// The role's position always changes; the seat's occupant is set only if the seat exists.
		PosInfo pos = GetPosInfoByPosID(posid);
		if (pos != null)
		{
			pos.roleid_cur = role.id;
		}
	}

	public void OnBuyJettonsRes(int roomIdx, int num, int position, int time)
	{
		if (IsCurRoom(roomIdx, time) && mMainRoleInfoInRoom != null)
		{
			// Both table chips and total buy-in grow by the amount, e.g. jetton 200, total 1000
			// and num 500 give 700 and 1500.
			mMainRoleInfoInRoom.jetton += num;
			mMainRoleInfoInRoom.total += num;
			Notify(l => l.OnBuyJettonsChange(position, true));
		}
	}

	public void OnBuyJettons(int roomIdx, RoomInfo roominfo, int position, int time)
	{
		if (roominfo == null)
		{
			return;
		}
		roominfo.roomid = roomIdx;
		// Other players' buy-ins arrive as a full room snapshot that replaces the stored room.
		SetRoomInfo(roominfo);
		if (IsCurRoom(roomIdx, time))
		{
			Notify(l => l.OnBuyJettonsChange(position, false));
		}
	}

	public void OnMainRoleMaxBuyChange(int roomIdx, int newMax)
	{
		if (IsCurRoom(roomIdx) && mMainRoleInfoInRoom != null)
		{
			mMainRoleInfoInRoom.maxbuy = newMax;
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000112, "当前/总带入：") + StringUtility.ToCurrency(mMainRoleInfoInRoom.total) + "/" + StringUtility.ToCurrency(newMax));
			Notify(l => l.OnUpdateSelfGoldChange());
		}
	}

	public void OnHOSetRoleMaxBuyRes(int roomIdx, int roleid, int newMax)
	{
		RoleInfoInRoom role = GetRoleInfoByRoleID(roleid);
		if (IsCurRoom(roomIdx) && role != null)
		{
			// The previous limit is kept so listeners receive it along with the updated role.
			int iOldMax = role.maxbuy;
			role.maxbuy = newMax;
			Notify(l => l.OnCreaterOperRoleMaxBuy(role, iOldMax));
		}
	}

	// 申请提升总带入失败后，清掉买入界面的冷却
	public void CleanUIGameTempDate(int roomIdx)
	{
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.OnCleanTempDate());
		}
	}

	// 站起、离开、留座离桌；roleid 为 -1 是自己
	public void OnOperOption(int roomIdx, int roleid, OptionType type, int time)
	{
		if (!IsCurRoom(roomIdx, time))
		{
			return;
		}
		// -1 resolves to the main role; an unknown id, or no main role, ends the call silently.
		RoleInfoInRoom role = roleid == -1 ? mMainRoleInfoInRoom : GetRoleInfoByRoleID(roleid);
		if (role == null)
		{
			return;
		}
		bool isMain = role == mMainRoleInfoInRoom;
		// Captured before it is cleared, so listeners still get the seat that was vacated.
		int posid = role.position;
		// 被禁止入座而站起时提示
		bool isNote = type == OptionType.STAND_UP && (role.ban & 2) > 0;
		if (type == OptionType.STAND_UP || type == OptionType.LEAVE_ROOM)
		{
			PosInfo pos = GetPosInfoByPosID(posid);
			// The seat is cleared only if this role still occupies it.
			if (pos != null && pos.roleid_cur == role.id)
			{
				pos.roleid_cur = 0;
			}
			role.position = -1;
		}
		if (type == OptionType.LEAVE_ROOM)
		{
			// Leaving removes the role from the player list, so later lookups by its id return
			// null.
			GetRoomInfoByRoomID().roleinfo.Remove(role);
		}
		Notify(l => l.OnRoleOper(type, isMain, role.id, posid, isNote));
		// Local room state is dropped only after listeners have handled the leave.
		if (isMain && type == OptionType.LEAVE_ROOM)
		{
			LeaveRoom();
		}
	}

	// 房主拉黑：ban 的 1 踢出，2 禁止入座，4 禁言
	public void OnRoleInBlackList(int roomIdx, int roleid, int ban, bool isNote, int time)
	{
		RoleInfoInRoom role = GetRoleInfoByRoleID(roleid);
		if (!IsCurRoom(roomIdx, time) || role == null)
		{
			return;
		}
		// The whole ban value is replaced, not merged. E.g. ban 6 (no-seat and mute) with bit 1
		// clear shows no removal notice and passes type 0.
		role.ban = ban;
		if (role == mMainRoleInfoInRoom && (ban & 1) > 0)
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000105, "您已被房主请出房间"));
		}
		Notify(l => l.OnRushBlackList((ban & 1) > 0 ? 1 : 0, role, isNote));
		if (role == mMainRoleInfoInRoom)
		{
			// An own ban change can alter chat permission, so the talk status is refreshed.
			Notify(l => l.OnChangeTalkStatus());
		}
	}

	public void OnStraddle(int roomIdx, int pos)
	{
		if (IsCurRoom(roomIdx))
		{
			// -1 stands for the own seat, which is itself -1 when not seated.
			m_StraddlePos = pos == -1 ? PlayerMainIsSitDown() : pos;
			Notify(l => l.UpdateStraddleInfo());
		}
	}
	#endregion

	#region 牌局进行
	public void NoteCreaterOption(int roomIdx, OperTypeByHouseOwner oper, bool isCreater)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (room == null)
		{
			return;
		}
		// State is updated for any known room; options not listed change nothing.
		switch (oper)
		{
			case OperTypeByHouseOwner.START:
			case OperTypeByHouseOwner.RESUME:
				room.room_status = (int)RoomStatus.RST_Playing;
				break;
			case OperTypeByHouseOwner.PAUSE:
				room.room_status = (int)RoomStatus.RST_Pause;
				break;
			case OperTypeByHouseOwner.DISMISS:
				room.room_status = (int)RoomStatus.RST_GameOver;
				break;
			case OperTypeByHouseOwner.BAN_CHAT:
			case OperTypeByHouseOwner.ALLOW_CHAT:
				// Voice is on only for ALLOW_CHAT; stranger is true only for LOCK_ROOM.
				room.option.voice = oper == OperTypeByHouseOwner.ALLOW_CHAT;
				break;
			case OperTypeByHouseOwner.LOCK_ROOM:
			case OperTypeByHouseOwner.UNLOCK_ROOM:
				room.option.stranger = oper == OperTypeByHouseOwner.LOCK_ROOM;
				break;
		}
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.OnCreaterOption(oper, isCreater));
			if (oper == OperTypeByHouseOwner.DISMISS)
			{
				LeaveRoom();
			}
		}
	}

	// 牌局设置变了：刷新显示
	public void OnChangeRoomSetup(int roomIdx, ChangeRoomSetup_Res res)
	{
		// The response body is not read; the stored options are re-sent to listeners.
		OnChangeRoomSetup_Boardcast(roomIdx, null);
	}

	public void OnChangeRoomSetup_Boardcast(int roomIdx, ChangeRoomSetup info)
	{
		RoomOptions option = GetCurrentRoomOptions();
		if (IsCurRoom(roomIdx) && option != null)
		{
			Notify(l => l.SetOption(option));
		}
	}

	// 房主延长牌局：new_timeout 为新的结束时间
	public void OnHODelayGame(int minute, int new_timeout)
	{
		// Seconds left until the new end time by server clock, e.g. end 5000 and now 4400 give
		// 600.
		int iLeft = new_timeout - Singleton<ServerTime>.Instance.CurServerTime;
		Notify(l => l.ShowTopNote(iLeft));
	}

	public void OnOperGameRes(int roomIdx, OperType type, int num, int time)
	{
		// Own action results carry no seat, so the own seat is used.
		OnOperGame(roomIdx, type, num, PlayerMainIsSitDown(), time);
	}

	// position 座位下注 num（本次放入的筹码）
	public void OnOperGame(int roomIdx, OperType type, int num, int position, int time)
	{
		if (!IsCurRoom(roomIdx, time))
		{
			return;
		}
		PosInfo pos = GetPosInfoByPosID(position);
		if (pos == null)
		{
			return;
		}
		RoleInfoInRoom role = GetRoleInfoByRoleID(pos.roleid_cur);
		if (type == OperType.Oper_FOLD)
		{
			// Folding changes only the status; chip amounts stay as they are.
			pos.roleStatus = RoleStatus.FOLD;
		}
		else if (num > 0)
		{
			// num is added to both the round bet and the hand bet; table chips never drop below 0.
			pos.num += num;
			pos.bet += num;
			if (role != null)
			{
				role.jetton = Mathf.Max(0, role.jetton - num);
			}
			// 加注幅度不小于上次的才算完整加注
			int iRaise = pos.num - m_HeightBlind;
			// Example: big blind 10, high 10, last raise 10. A seat reaching 30 raises by 20 ≥ 10,
			// so the last raise becomes 20 at that seat and the high 30. A short all-in to 45
			// raises by 15 < 20: the high becomes 45 but the last-raise seat stays unchanged. A
			// call leaves iRaise at 0.
			if (iRaise > 0)
			{
				if (iRaise >= m_LastRaiseNum)
				{
					m_LastRaiseNum = iRaise;
					m_LastRaisePos = position;
				}
				m_HeightBlind = pos.num;
			}
		}
		// All-in is set by the explicit type, or when chips put in leave the player with 0.
		if (type == OperType.Oper_ALLIN || (role != null && role.jetton == 0 && num > 0))
		{
			pos.isallin = true;
			pos.roleStatus = RoleStatus.RoleStatus_Allin;
		}
		if (position == PlayerMainIsSitDown())
		{
			// The own pre-action choice and amount are reset after any action from the own seat.
			m_OperIdx = 0;
			m_OperType = AduoOper.NONE;
			m_AudoAddNum = 0;
		}
		Notify(l => l.OnPlayerOper(position, type, num, time));
	}

	/// <summary>
	/// 发牌：type 为 GST_Shuffle 是自己的手牌（新的一局），GST_Flop/GST_Turn/GST_River 是新翻开的公共牌，
	/// 这时上一轮的下注进底池，开始新一轮。
	/// </summary>
	public void OnDeal(int roomIdx, int type, List<int> card, int time, int req_role_id)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (!IsCurRoom(roomIdx, time) || room == null)
		{
			return;
		}
		GameStatus status = (GameStatus)type;
		if (status == GameStatus.GST_Shuffle)
		{
			// Several shuffle deals in one hand call NewHand only once.
			if (room.game_status != GameStatus.GST_Shuffle)
			{
				room.game_status = status;
				NewHand();
			}
			PosInfo mine = GetPosInfoByPosID(PlayerMainIsSitDown());
			// At least two cards are needed; hand3 and hand4 stay 0 unless four cards (Omaha)
			// arrive.
			if (mine != null && card.Count >= 2)
			{
				mine.hand1 = card[0];
				mine.hand2 = card[1];
				mine.hand3 = card.Count > 2 ? card[2] : 0;
				mine.hand4 = card.Count > 3 ? card[3] : 0;
			}
		}
		else
		{
			room.game_status = status;
			// Community cards accumulate across flop, turn and river in potinfo.card.
			room.potinfo.card.AddRange(card);
			foreach (PosInfo pos in room.pos)
			{
				// Round bets reset to 0 while pos.bet keeps the hand total.
				pos.num = 0;
			}
			m_HeightBlind = 0;
			NewRound();
		}
		Notify(l => l.OnDealPokers(status, card, time));
	}

	public void OnBroadcastSettle(int roomIdx, List<SettltNode> result, int time, int insurance_result, int hand_num)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (!IsCurRoom(roomIdx, time) || room == null)
		{
			return;
		}
		room.game_status = GameStatus.SETTLEMENT;
		foreach (SettltNode node in result)
		{
			PosInfo pos = GetPosInfoByPosID(node.posnum);
			// Only seats whose result carries a card value get their hand replaced; others keep
			// what is already known.
			if (pos != null && node.hand1 > 0)
			{
				pos.hand1 = node.hand1;
				pos.hand2 = node.hand2;
				pos.hand3 = node.hand3;
				pos.hand4 = node.hand4;
			}
		}
		Notify(l => l.OnEndCurrentGame(result, time, insurance_result, hand_num));
	}

	// 加时：posid 为 -1 是自己
	public void OnAddTimes(int roomIdx, int timeout, int posid)
	{
		RoomInfo room = GetRoomInfoByRoomID(roomIdx);
		if (!IsCurRoom(roomIdx) || room == null)
		{
			return;
		}
		room.oper_endtime = timeout;
		if (posid == -1)
		{
			// Only own extensions are counted; NewHand resets the counter.
			m_AddTimes++;
		}
		Notify(l => l.OnAddTimesOper(m_AddTimes, timeout, posid));
	}

	public void OnShowPoker(int roomIdx, int which, bool isshow)
	{
		if (IsCurRoom(roomIdx))
		{
			if (isshow && !m_lstShowPos.Contains(PlayerMainIsSitDown()))
			{
				m_lstShowPos.Add(PlayerMainIsSitDown());
			}
			Notify(l => l.OnShowPokerRes(which, isshow));
		}
	}

	public void OnOtherRoleShowPoker(int roomIdx, int pos, int value1, int value2, int value3, int value4, int time)
	{
		if (!IsCurRoom(roomIdx, time))
		{
			return;
		}
		PosInfo info = GetPosInfoByPosID(pos);
		if (info != null)
		{
			// A 0 value keeps the card already known, so a partial show erases nothing; listeners
			// still get the raw values.
			info.hand1 = value1 > 0 ? value1 : info.hand1;
			info.hand2 = value2 > 0 ? value2 : info.hand2;
			info.hand3 = value3 > 0 ? value3 : info.hand3;
			info.hand4 = value4 > 0 ? value4 : info.hand4;
		}
		// Each seat is recorded once per hand; NewHand clears the list.
		if (!m_lstShowPos.Contains(pos))
		{
			m_lstShowPos.Add(pos);
		}
		Notify(l => l.OnOtherRoleShowHand(pos, value1, value2, value3, value4, time));
	}

	// 别人发的互动表情（自己发的已经在本地播了）
	public void OnChatInRoom(ChatInRoom msg)
	{
		RoleInfoInRoom role = GetRoleInfoByRoleID(msg.roleid);
		// Also dropped when no room is entered or the sender is not in the room.
		if (CurrentRoomid == -1 || role == null || role == mMainRoleInfoInRoom)
		{
			return;
		}
		string strName = Singleton<FriendMgr>.Instance.GetRemarkNameByPlayerID(role.id) ?? role.name;
		Notify(l => l.OnChatAction(role.position, msg.topos, msg.id, strName));
	}
	#endregion

	#region 7-2、搓牌、保险
	public void OnGetBCDeuceSevenMsg(int roomIdx, BCDeuceSeven info)
	{
		if (IsCurRoom(roomIdx))
		{
			// Held as pending until InPutDeuceSevenInfo applies it.
			m_TempDeuceSeven = info;
			// 动画会从名单里删掉付过的人，给它一份拷贝，本局回顾读完整的名单
			Notify(l => l.OnDeuceSeven(ProtoBuf.Serializer.DeepClone(info)));
		}
	}

	// 7-2 的奖励记到本局：输家付给赢家
	public void InPutDeuceSevenInfo()
	{
		if (m_TempDeuceSeven == null)
		{
			return;
		}
		m_CurDeuceSeven = m_TempDeuceSeven;
		// Clearing the pending value makes a second call do nothing, so chips move only once.
		m_TempDeuceSeven = null;
		foreach (int id in m_CurDeuceSeven.lst_player_id)
		{
			RoleInfoInRoom loser = GetRoleInfoByRoleID(id);
			if (loser != null)
			{
				loser.jetton -= m_CurDeuceSeven.player_pay;
			}
		}
		RoleInfoInRoom winner = GetRoleInfoByRoleID(m_CurDeuceSeven.winer_id);
		if (winner != null)
		{
			// Example: 3 losers paying 100 each and a jackpot of 50 give each found loser -100 and
			// the winner +350.
			winner.jetton += m_CurDeuceSeven.player_pay * m_CurDeuceSeven.lst_player_id.Count + m_CurDeuceSeven.jackpot_pay;
		}
	}

	public BCDeuceSeven GetCurDeuceSevenInfo()
	{
		return m_CurDeuceSeven;
	}

	public void OnGetShowRubInfo(int roomIdx, RubBegin info)
	{
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.NoteShowRubPoker(info));
		}
	}

	public void OnGetNewRubPos(int roomIdx, RubChangeCardPos info)
	{
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.NoteChangePokerBGPos(info));
		}
	}

	public void OnRubTimeOut(int roomIdx)
	{
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.NoteHideRubPoker());
		}
	}

	// 保险没有单独的界面：结果用提示显示
	public void OnInsuranceBegin(int roomIdx, InsuranceBegin info)
	{
		if (IsCurRoom(roomIdx))
		{
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000259, "保险购买中"));
		}
	}

	public void NoteCloseITTips(int roomIdx)
	{
		if (IsCurRoom(roomIdx))
		{
			Notify(l => l.CloseITTips());
		}
	}

	public void OnInsuranceEnd(int roomIdx)
	{
		NoteCloseITTips(roomIdx);
	}

	public void NoteInsuranceSettle(int roomIdx, int player_id, int result, int time)
	{
		RoleInfoInRoom role = GetRoleInfoByRoleID(player_id);
		if (IsCurRoom(roomIdx, time) && role != null && result != 0)
		{
			// The sign is written explicitly and the amount made positive, so a loss shows a
			// single "-"; a zero result shows nothing.
			HUDInfo.ShowErrorMsg(role.name + " " + StringUtility.Localize(20000266, "保险池") + ":" + (result > 0 ? "+" : "-") + StringUtility.ToCurrency(System.Math.Abs(result)));
		}
	}

	public void ShowInsuranceBuy(int roomIdx, List<int> buy_outs, int buy_num, int payment_num, bool isGiveUp, bool isMainRole)
	{
		if (IsCurRoom(roomIdx) && !isGiveUp)
		{
			// A declined purchase shows nothing; the insurance tips are closed either way.
			HUDInfo.ShowErrorMsg(StringUtility.Localize(20000266, "保险池") + ":" + StringUtility.ToCurrency(buy_num) + "/" + StringUtility.ToCurrency(payment_num));
		}
		NoteCloseITTips(roomIdx);
	}

	public void OnInsuranceChangeOuts(int roomIdx, List<int> lst_outs)
	{
	}

	public void OnInsuranceChangeBuyValue(int roomIdx, int buy_num)
	{
	}

	public void NoteAddInsuranceTime(int roomIdx, int timeout, int next_delay_cost)
	{
	}
	#endregion

	#region 牌局回顾
	public int GetReviewCount()
	{
		return m_lstReview.Count;
	}

	public CFG_ReView GetRevireInfo(int idx)
	{
		// Out-of-range indexes return null.
		return idx >= 0 && idx < m_lstReview.Count ? m_lstReview[idx] : null;
	}

	// 本局的回顾：记下，写进本地文件（UIReviewDetail 读它）
	public void AddTempViewInfo(CFG_ReView info)
	{
		// Stored in memory, written to the local file, then listeners are told, in that order.
		m_lstReview.Add(info);
		ReView.WiteFile(info);
		Notify(l => l.OnReviewAdd());
	}

	// 当前房间的回顾文件
	public string GetLocalFileName()
	{
		// Built from CurrentRoomid, so after leaving the room the name uses -1.
		return UnityPlatformUtils.GetPersistPath() + TagDef.m_LocalFoldName + AvatarUtility.GetPlayerID() + "_" + CurrentRoomid + ".txt";
	}
	#endregion
}
