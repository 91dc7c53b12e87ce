/*
 * Loads calling-code rows in file order, replaces each name with the current language's text, and
 * looks rows up by m_idx.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 国家或地区区号表
public class ConfCountrycode : Singleton<ConfCountrycode>
{
    const string FILE = "Countrycode";
    const int TEXT_NAME = 60010000;     // 名字的语言表 id：TEXT_NAME + m_idx

    List<CFG_Countrycode> lstArea = new List<CFG_Countrycode>();

    public override bool Initiate()
    {
        lstArea = ConfLoader.LoadRows<CFG_Countrycode>(FILE);
        LanguageChange();
        return lstArea.Count > 0;
    }

    // 名字按当前语言重取（表里是中文）
    public void LanguageChange()
    {
        List<CFG_Countrycode> source = ConfLoader.LoadRows<CFG_Countrycode>(FILE);
        // Rows are paired by position with a fresh read of the file, so the fallback is always the
        // table's original name, even after earlier language switches.
        for (int i = 0; i < lstArea.Count && i < source.Count; i++)
        {
            lstArea[i].m_strName = StringUtility.Localize(TEXT_NAME + source[i].m_idx, source[i].m_strName);
        }
    }

    // 选择列表的全部行，按表中顺序
    public List<CFG_Countrycode> GetAllAreaName()
    {
        return lstArea;
    }

    public CFG_Countrycode GetCfgItemByIDX(int idx)
    {
        // Returns null when no row has that m_idx.
        return lstArea.Find(c => c.m_idx == idx);
    }

    // 选择列表回传的是行的 m_idx（PopupListItem），与 GetCfgItemByIDX 找到同一行
    public CFG_Countrycode GetCfgItemByAreaName(int idx)
    {
        return GetCfgItemByIDX(idx);
    }
}
