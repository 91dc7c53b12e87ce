/*
 * Keeps the build's version strings, the isLimit switches and the server addresses as static
 * fields. On first use of any member, the static constructor reads host, port and web URL from a
 * JSON text asset. Each Get method appends a fixed path to WebUrl.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// The build's fixed values and the addresses of the game server and its web tool, read from
/// Resources/ServerSettings.
/// </summary>
public static class TagDef
{
	public static string BundleVersion = "1.0.0";
	public static string BundleVersionCode = "100";

	// 获取验证码后再次获取的等待时间（秒）
	public static float fRegisterWaitTime = 60f;

	// 审核模式
	public static bool isLimit = false;
	public static bool isTestInLimit = false;
	public static bool isOpenLanguage = false;
	public static string review_sid = string.Empty;
	public static string review_sip = string.Empty;
	public static string review_sport = string.Empty;

	// 牌局回顾的本地文件夹
	public static string m_LocalFoldName = "ReView/";

	public static string ServerHost;
	public static int ServerPort;
	public static string WebUrl;

	/// <summary>
	/// Needs Resources/ServerSettings to be a text asset with "host", "port" (a JSON integer,
	/// because of the int cast) and "webUrl" keys.
	/// </summary>
	static TagDef()
	{
		TextAsset settings = Resources.Load("ServerSettings") as TextAsset;
		JsonData data = JsonMapper.ToObject(settings.text);
		ServerHost = (string)data["host"];
		ServerPort = (int)data["port"];
		WebUrl = (string)data["webUrl"];
	}

	public static string GetUrlCheckVersion()
	{
		// WebUrl is joined with no separator, so it must end in a slash for "version" to become a
		// path under it.
		return WebUrl + "version";
	}

	public static string GetUrlCheckLimit()
	{
		return WebUrl + "review";
	}

	public static string GetUrlGMNotice()
	{
		return WebUrl + "notice";
	}

	public static string GetPokerRecordCollectUrl()
	{
		return WebUrl + "record";
	}
}
