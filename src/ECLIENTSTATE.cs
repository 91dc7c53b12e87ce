/// <summary>
/// The start's steps, in order: the login screen opens, the version is checked, the SDK starts,
/// the review switch is read, the notice is shown, the tables load, and the login begins.
/// </summary>
public enum ECLIENTSTATE
{
	ECLIENT_STATE_OPENLOGIN,
	ECLIENT_STATE_CHECKVERSION,
	ECLIENT_STATE_INITSDKCORE,
	ECLIENT_STATE_CHECKLIMIT,
	ECLIENT_STATE_NOTICE,
	ECLIENT_STATE_LOADING,
	ECLIENT_STATE_BEGINGAME,
}
