/// <summary>
/// How the player logged in; also the value saved as SYisAduoLogin for the next start.
/// </summary>
public static class LoginType
{
	public const int LOGIN_ITNERNAL = 0;
	public const int LOGIN_ZSDK = 1;
	public const int LOGIN_ZSDK_VISTER = 2;
	public const int LOGIN_ZSDK_FACEBOOK = 3;
}
