/// <summary>
/// The type of an ExitClub request: a member leaves, or the founder dismisses the club.
/// </summary>
public enum ExitClubResult
{
	EXIT_CLUB_OK = 0,		// 退出
	EXIT_CLUB_DISS = 1,		// 解散
}
