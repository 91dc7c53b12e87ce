/*
 * Static reads of the player's own account values and of the player's state in the current hand.
 * Each value is fetched again from the PlayerMain and RoomMgr singletons on every call. Missing
 * data gives 0, or -1 for the buy-in limits, rather than throwing. The hand helpers build on each
 * other: remaining chips and the player's own bet feed into the call and raise amounts.
 */
using System;
using GameProtocol;

/// <summary>
/// 自己的数据（PlayerMain.MainRole）和当前牌局里自己的筹码数。
/// 房间号参数保留调用处的写法，数都取当前房间（RoomMgr）。
/// </summary>
public static class AvatarUtility
{
	/// <summary>
	/// Read again on every access, so results follow whatever role PlayerMain holds at the moment
	/// of the call.
	/// </summary>
	private static RoleInfo MainRole
	{
		get { return Singleton<PlayerMain>.Instance.MainRole; }
	}

	public static int GetPlayerID()
	{
		return MainRole != null ? MainRole.roleid : 0;
	}

	public static int GetPlayerGold()
	{
		return MainRole != null && MainRole.roletreasure != null ? MainRole.roletreasure.gold : 0;
	}

	public static int GetPlayerJewel()
	{
		return MainRole != null && MainRole.roletreasure != null ? MainRole.roletreasure.diamond : 0;
	}

	// 会员卡的商品号（201 普通会员起）
	public static int GetPlayerVip()
	{
		return MainRole != null && MainRole.roletreasure != null ? MainRole.roletreasure.vip : 0;
	}

	// 会员到期时间
	public static int GetPlayerVip_Data()
	{
		return MainRole != null && MainRole.roletreasure != null ? MainRole.roletreasure.vip_date : 0;
	}

	// 会员等级：201 为 1（普通会员，不到期），202 为 2……
	public static int PlayerVipChange()
	{
		// For example, 203 gives 3. With no role the vip value is 0, so the result is -200.
		return GetPlayerVip() - 200;
	}

	public static int GetPlayerCreateTime()
	{
		return MainRole != null && MainRole.rolebaseinfo != null ? MainRole.rolebaseinfo.create_time : 0;
	}

	// 自己是当前房间的房主
	public static bool MainRoleIsCreater()
	{
		RoomInfo room = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		// The owner_id != 0 check stops a player whose id has fallen back to 0 from matching a
		// room that has no owner.
		return room != null && room.owner_id != 0 && room.owner_id == GetPlayerID();
	}

	// 俱乐部本地数据的目录
	public static string GetClubRootPath()
	{
		return UnityPlatformUtils.GetPersistPath() + "Club/" + GetPlayerID();
	}

	// 当前房间的下注单位：大盲
	public static int RoomBet
	{
		get { return Singleton<RoomMgr>.Instance.GetRoomBigBlind(); }
	}

	// 保留一位小数：12.46 -> 12.5
	public static float GetFloatKeepOneDecimals(float f)
	{
		// Rounds away from zero at the midpoint, so -0.25 gives -0.3 rather than -0.2.
		return (float)Math.Round(f, 1, MidpointRounding.AwayFromZero);
	}

	#region 当前牌局
	private static PosInfo MainPos
	{
		// Uses the value returned by PlayerMainIsSitDown as the seat id to look up.
		get { return Singleton<RoomMgr>.Instance.GetPosInfoByPosID(Singleton<RoomMgr>.Instance.PlayerMainIsSitDown()); }
	}

	// 桌上剩余的筹码
	public static int GetPlayerRemainingChips(int roomid)
	{
		RoleInfoInRoom role = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom;
		return role != null ? role.jetton : 0;
	}

	// 本轮自己已下的注
	public static int GetCurrentAddRaiseNum(int roomid)
	{
		PosInfo pos = MainPos;
		return pos != null ? pos.num : 0;
	}

	// 跟注还要放的筹码，不超过剩余筹码
	public static int GetMainRoleCheckNum(int roomid)
	{
		// Example: the highest bet is 400, the player has put in 100 and has 250 chips left. The
		// call is 300, capped to 250. If the bet is already matched, the result is 0.
		int call = Singleton<RoomMgr>.Instance.m_HeightBlind - GetCurrentAddRaiseNum(roomid);
		return Math.Max(0, Math.Min(call, GetPlayerRemainingChips(roomid)));
	}

	// 最小加注到：最高下注加上本轮最后一次加注的幅度（至少一个大盲）
	public static int GetPlayerMinRaiseNum(int roomid)
	{
		RoomMgr mgr = Singleton<RoomMgr>.Instance;
		// Example: highest bet 400, last raise 200, big blind 100 gives 600. With no raise yet
		// this round, the big blind sets the step.
		return mgr.m_HeightBlind + Math.Max(mgr.m_LastRaiseNum, mgr.GetRoomBigBlind());
	}

	// 最小加注还要放的筹码
	public static int GetPlayerMustRaiseNum()
	{
		int roomid = Singleton<RoomMgr>.Instance.CurrentRoomid;
		// Not capped by the remaining chips. Continuing the example with 100 already put in, the
		// result is 500.
		return GetPlayerMinRaiseNum(roomid) - GetCurrentAddRaiseNum(roomid);
	}

	// 整个底池：已收的池加桌上本轮的下注
	public static int GetCurrentAllPotNum()
	{
		RoomInfo room = Singleton<RoomMgr>.Instance.GetRoomInfoByRoomID();
		if (room == null)
		{
			return 0;
		}
		int total = 0;
		// Counts both the collected pots and the bets still in front of the seats, so the total
		// includes the current betting round.
		foreach (int pot in room.potinfo.pot)
		{
			total += pot;
		}
		foreach (PosInfo pos in room.pos)
		{
			total += pos.num;
		}
		return total;
	}

	/// <summary>
	/// 房间里还能买多少：桌上筹码不超过一次最大买入（买入滑动条最右一格），-1 不限。
	/// 例：大盲 20、small_buy 100，一格 1000，最大买入 (2 + 8) × 1000 = 10000；桌上 3000 时还能买 7000。
	/// </summary>
	public static int GetPlayerCanBuyInRoom(int roomid)
	{
		RoomMgr mgr = Singleton<RoomMgr>.Instance;
		RoomOptions option = mgr.GetCurrentRoomOptions();
		if (option == null || mgr.GetMinBuyBlind() <= 0)
		{
			return -1;
		}
		// Uses integer division, so small_buy 120 counts the same as 100.
		int maxCarry = (option.small_buy / 50 + 8) * mgr.GetMinBuyBlind();
		return Math.Max(0, maxCarry - GetPlayerRemainingChips(roomid));
	}

	// 离个人总带入上限还差多少，-1 不限
	public static int GetHowMuchToMaxBuy(int roomid)
	{
		RoleInfoInRoom role = Singleton<RoomMgr>.Instance.mMainRoleInfoInRoom;
		if (role == null || role.maxbuy == -1)
		{
			return -1;
		}
		// A player already over the cap, e.g. maxbuy 5000 and total 6000, gets 0 rather than a
		// negative number.
		return Math.Max(0, role.maxbuy - role.total);
	}
	#endregion
}
