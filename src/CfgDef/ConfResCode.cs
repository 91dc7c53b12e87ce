/*
 * Loads return-code prompts, localizes their messages, and indexes the rows by code for lookup.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 服务器返回码的提示表
public class ConfResCode : Singleton<ConfResCode>
{
    const string FILE = "ResCode";
    const int TEXT_MSG = 61000000;      // 提示的语言表 id：TEXT_MSG + 返回码

    List<CFG_ResCode> lstCode = new List<CFG_ResCode>();
    Dictionary<int, CFG_ResCode> dicCode = new Dictionary<int, CFG_ResCode>();

    public override bool Initiate()
    {
        lstCode = ConfLoader.LoadRows<CFG_ResCode>(FILE);
        // Runs before the map is built; because the map holds the same rows, either order gives
        // localized messages.
        LanguageChange();
        foreach (CFG_ResCode code in lstCode)
        {
            // If codes repeat, the last row wins.
            dicCode[code.m_ID] = code;
        }
        return lstCode.Count > 0;
    }

    public void LanguageChange()
    {
        List<CFG_ResCode> source = ConfLoader.LoadRows<CFG_ResCode>(FILE);
        // Rows are paired by position with a fresh read of the file, so the fallback is always the
        // table's message.
        for (int i = 0; i < lstCode.Count && i < source.Count; i++)
        {
            lstCode[i].m_Msg = StringUtility.Localize(TEXT_MSG + source[i].m_ID, source[i].m_Msg);
        }
    }

    // 没有配置的返回码为 null
    public CFG_ResCode GetDisByID(int code)
    {
        CFG_ResCode cfg;
        return dicCode.TryGetValue(code, out cfg) ? cfg : null;
    }
}
