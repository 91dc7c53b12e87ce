/*
 * Builds each club request from its arguments and sends it through the one Send helper, so every
 * club message goes to CLUB_SERVER with the same fixed extra arguments. Replies and pushes are
 * handled elsewhere; for chat, that is ChatManager.
 */
using GameProtocol;

/// <summary>
/// The club requests the screens send to the club server.
/// </summary>
public static class ClubProtocol
{
	private const int CLUB_SERVER = 10;

	private static void Send<T>(T req)
	{
		NetUtility.Send(req, -1, CLUB_SERVER, string.Empty);
	}

	public static void SendGetClubList()
	{
		Send(new GetClubList_Req());
	}

	public static void SendGetClubMember(int club_id)
	{
		Send(new GetClubMember_Req { club_id = club_id });
	}

	public static void SendGetHistoryChatInClub(int club_id)
	{
		// The reply, GetHistoryChatInClub_Res, is merged by ChatManager.OnGetHistoryChatInClubRes,
		// which drops lines it already holds.
		Send(new GetHistoryChatInClub_Req { club_id = club_id });
	}

	public static void SendCreateClub(string club_name, int club_icon, int club_city)
	{
		Send(new CreateClub_Req { club_name = club_name, club_icon = club_icon, club_city = club_city });
	}

	// key: 俱乐部 ID 或名字
	public static void SendLookupClub(string key)
	{
		Send(new LookupClub_Req { key = key });
	}

	public static void SendGetClubInfo(int club_id)
	{
		Send(new GetClubInfo_Req { club_id = club_id });
	}

	public static void SendGetGameInClubRuning(int club_id)
	{
		Send(new GetGameInClubRuning_Req { club_id = club_id });
	}

	// type: 0 文字，1 语音
	public static void SendChatInClub(int club_id, int type, string msg)
	{
		// The sender's own line comes back as a ChatInClub push; the ChatInClub_Res reply only
		// makes ChatManager redraw the page.
		Send(new ChatInClub_Req { club_id = club_id, type = type, msg = msg });
	}

	/// <summary>
	/// Names one voice message by its club, its sender and its time.
	/// </summary>
	public static void SendGetVoiceInCLub(int club_id, int role_id, int time)
	{
		Send(new GetVoiceInCLub_Req { club_id = club_id, role_id = role_id, time = time });
	}

	public static void SendApplyClub(int club_id, string verify_msg)
	{
		Send(new ApplyClub_Req { club_id = club_id, verify_msg = verify_msg });
	}

	// code: 0 同意，其他为拒绝
	public static void SendVerifyJoinClub(int code, int club_id, int applyer_id, string extinfo)
	{
		// The verdict on a join application is sent as a VerifyJoinClub_Res message, echoing the
		// club id and the applicant id.
		Send(new VerifyJoinClub_Res { code = code, club_id = club_id, applyer_id = applyer_id, extinfo = extinfo });
	}

	// type: 0 升为管理员，1 降为普通成员
	public static void SendAdvancementClubMem(int club_id, int type, int role_id)
	{
		Send(new AdvancementClubMem_Req { club_id = club_id, type = type, role_id = role_id });
	}

	public static void SendKickCLub(int club_id, int role_id)
	{
		Send(new KickCLub_Req { club_id = club_id, role_id = role_id });
	}

	// type: ExitClubResult, leave or dismiss
	public static void SendExitClub(int club_id, int type)
	{
		Send(new ExitClub_Req { club_id = club_id, type = type });
	}
}
