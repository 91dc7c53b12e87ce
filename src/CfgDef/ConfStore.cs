/*
 * Loads the store table and localizes every row. It then splits rows by m_Type into a
 * membership-card map and a club-level map, both keyed by m_ID. Rows of other types are localized
 * but reachable through neither map.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 商城表：会员卡（按 vip 取）和俱乐部星级（按 club_lvl 取）
public class ConfStore : Singleton<ConfStore>
{
    const string FILE = "Store";
    const int TYPE_VIP = 2;
    const int TYPE_CLUB_LEVEL = 3;
    const int TEXT_NAME = 60030000;     // 名字的语言表 id：TEXT_NAME + m_ID
    const int TEXT_BRIEF = 60031000;    // 说明：TEXT_BRIEF + m_ID

    List<CFG_Shop> lstAll = new List<CFG_Shop>();
    Dictionary<int, CFG_Shop> dicShop = new Dictionary<int, CFG_Shop>();
    Dictionary<int, CFG_Shop> dicClubLevel = new Dictionary<int, CFG_Shop>();

    public override bool Initiate()
    {
        lstAll = ConfLoader.LoadRows<CFG_Shop>(FILE);
        // Localizing first works because the maps hold the same row objects.
        LanguageChange();
        foreach (CFG_Shop item in lstAll)
        {
            if (item.m_Type == TYPE_VIP)
            {
                // A later row with the same m_ID replaces an earlier one in its map.
                dicShop[item.m_ID] = item;
            }
            else if (item.m_Type == TYPE_CLUB_LEVEL)
            {
                dicClubLevel[item.m_ID] = item;
            }
        }
        return lstAll.Count > 0;
    }

    public void LanguageChange()
    {
        List<CFG_Shop> source = ConfLoader.LoadRows<CFG_Shop>(FILE);
        // Rows are paired by position with a fresh read of the file, so the fallback names and
        // briefs are always the table's own.
        for (int i = 0; i < lstAll.Count && i < source.Count; i++)
        {
            lstAll[i].m_Name = StringUtility.Localize(TEXT_NAME + source[i].m_ID, source[i].m_Name);
            lstAll[i].m_Brief = StringUtility.Localize(TEXT_BRIEF + source[i].m_ID, source[i].m_Brief);
        }
    }

    // 会员卡，按等级从低到高
    public Dictionary<int, CFG_Shop> GetShopConf()
    {
        return dicShop;
    }

    public CFG_Shop GetShopItem(int id)
    {
        CFG_Shop item;
        return dicShop.TryGetValue(id, out item) ? item : null;
    }

    // 俱乐部星级，按等级从低到高
    public Dictionary<int, CFG_Shop> GetClubLevelConf()
    {
        return dicClubLevel;
    }

    public CFG_Shop GetClubLevelItem(int lvl)
    {
        CFG_Shop item;
        // The lvl argument is matched against m_ID, so club-level rows are found by their id.
        // Returns null when absent.
        return dicClubLevel.TryGetValue(lvl, out item) ? item : null;
    }
}
