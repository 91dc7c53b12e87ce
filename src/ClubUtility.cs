using GameProtocol;

/// <summary>
/// What the club screens have chosen: the club open in UIClub (its data read from ClubManager),
/// the member and the search result looked at.
/// </summary>
public static class ClubUtility
{
	public static int SelectClubID;						// 打开的俱乐部
	public static int SelectRoleID;						// 查看的成员
	public static RoleInfoInClub SelectClubRoleInfo;	// 查看的成员资料
	public static ClubBaseInfo SelectSearchClub;		// 搜索结果里选中的俱乐部

	private static ClubBaseInfo Club
	{
		get { return ClubManager.Instance.GetCurClubInfo(SelectClubID) ?? new ClubBaseInfo(); }
	}

	public static int GetClubID()
	{
		return SelectClubID;
	}

	public static string GetClubName()
	{
		return Club.club_name ?? string.Empty;
	}

	public static int GetClubLvl()
	{
		return Club.club_lvl;
	}

	public static int GetClubIcon()
	{
		return Club.club_icon;
	}

	public static int GetClubArea()
	{
		return Club.club_city;
	}

	public static int GetClubCreateTime()
	{
		return Club.create_time;
	}

	public static int GetClubExpire_date()
	{
		return Club.expire_date;
	}

	public static int GetClubFounderID()
	{
		return Club.founder_id;
	}

	public static string GetClubFounderName()
	{
		return Club.founder_name ?? string.Empty;
	}

	public static string GetClubIntro()
	{
		return Club.intro ?? string.Empty;
	}
}
