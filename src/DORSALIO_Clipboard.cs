// 系统剪贴板
public static class DORSALIO_Clipboard
{
	public static void CopyToClipboard(string str)
	{
		NGUITools.clipboard = str;
	}
}
