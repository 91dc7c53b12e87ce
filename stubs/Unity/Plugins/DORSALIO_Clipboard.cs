// Stand-in for the native clipboard plug-in the game calls: the text goes to NGUI's clipboard.
public static class DORSALIO_Clipboard
{
	public static void CopyToClipboard(string str)
	{
		NGUITools.clipboard = str;
	}
}
