/*
 * Loads recharge tiers, localizes their name and brief, and indexes them by m_ID for lookups.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 充值档位表
public class ConfCharge : Singleton<ConfCharge>
{
    const string FILE = "Charge";
    const int TEXT_NAME = 60040000;     // 名字的语言表 id：TEXT_NAME + m_ID
    const int TEXT_BRIEF = 60041000;    // 说明：TEXT_BRIEF + m_ID

    List<CFG_Charge> lstCharge = new List<CFG_Charge>();
    Dictionary<int, CFG_Charge> dicCharge = new Dictionary<int, CFG_Charge>();

    public override bool Initiate()
    {
        lstCharge = ConfLoader.LoadRows<CFG_Charge>(FILE);
        // Localizing before building the map works because the map stores the same row objects.
        LanguageChange();
        foreach (CFG_Charge item in lstCharge)
        {
            // A later row with the same m_ID replaces an earlier one.
            dicCharge[item.m_ID] = item;
        }
        return lstCharge.Count > 0;
    }

    public void LanguageChange()
    {
        List<CFG_Charge> source = ConfLoader.LoadRows<CFG_Charge>(FILE);
        // Rows are paired by position with a fresh copy of the file, so the fallback is always the
        // file's text. The list keeps file order so the pairs line up.
        for (int i = 0; i < lstCharge.Count && i < source.Count; i++)
        {
            lstCharge[i].m_Name = StringUtility.Localize(TEXT_NAME + source[i].m_ID, source[i].m_Name);
            lstCharge[i].m_Brief = StringUtility.Localize(TEXT_BRIEF + source[i].m_ID, source[i].m_Brief);
        }
    }

    // 档位按表中顺序
    public Dictionary<int, CFG_Charge> GetChargeConf()
    {
        return dicCharge;
    }

    public CFG_Charge GetChargeItem(int id)
    {
        CFG_Charge item;
        // Returns null for an unknown id.
        return dicCharge.TryGetValue(id, out item) ? item : null;
    }
}
