/// <summary>
/// The code of a VerifyJoinClub answer: 0 lets the applicant in, any other refuses.
/// </summary>
public enum ClubOptErrorCode
{
	CLUBOPT_RETURN_OK = 0,					// 同意
	CLUBOPT_RETURN_ADMIN_DISAGREE = 1,		// 管理员拒绝
}
