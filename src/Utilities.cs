using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Utilities
{
	public static void DebugLogError(string msg)
	{
		Debug.LogError(msg);
	}

	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 bytes of the text.
	/// </summary>
	public static string MD5Str(string str)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
			sb.Append(b.ToString("x2"));
		return sb.ToString();
	}
}
