/*
 * Shared text helpers: localized lookup with fallback, thousands-separated amounts, byte-style
 * length, and the freshness check that decides whether table events animate.
 */
using System.Globalization;

public static class StringUtility
{
    // 消息时间距现在不超过这么多秒才播动画
    const int ANIMATION_MAX_DELAY = 3;

    // 文字表中 id 在当前语言下的文字，没有时用 fallback（代码里写的中文）
    public static string Localize(int id, string fallback)
    {
        string text = Singleton<BaseDataMgr>.Instance.GetText(id);
        // The fallback is used only when the text table returns null.
        return text ?? fallback;
    }

    // 金额加千分位：1234567 -> "1,234,567"
    public static string ToCurrency(long num)
    {
        // Invariant culture keeps the comma separator on any device locale; negatives keep the
        // minus, e.g. -1500 gives "-1,500".
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }

    // 按字节计的长度：ASCII 算 1，中文等其他字符算 2
    public static int LengthOfByte(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        int len = 0;
        foreach (char c in str)
        {
            // Counts UTF-16 chars, e.g. "ab中" gives 4.
            len += c < 0x80 ? 1 : 2;
        }
        return len;
    }

    // 刚发生的消息才播动画；重连后补来的旧消息直接显示结果
    public static bool isShowAnimtion(int iMsgTime)
    {
        // Example: a message at 100 with server time 103 gives 3 and animates; at 104 it does not.
        // Times ahead of the server clock also animate.
        return Singleton<ServerTime>.Instance.CurServerTime - iMsgTime <= ANIMATION_MAX_DELAY;
    }
}
