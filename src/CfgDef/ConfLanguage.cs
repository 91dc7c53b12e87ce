/*
 * Loads the language list once, with no LanguageChange step, and serves the full list or one row
 * by m_idx.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 可选语言表；语言名用各自的语言写，不随语言切换
public class ConfLanguage : Singleton<ConfLanguage>
{
    const string FILE = "Language";

    List<CFG_Language> lstLanguage = new List<CFG_Language>();

    public override bool Initiate()
    {
        lstLanguage = ConfLoader.LoadRows<CFG_Language>(FILE);
        return lstLanguage.Count > 0;
    }

    public List<CFG_Language> GetAllLanguageName()
    {
        return lstLanguage;
    }

    public CFG_Language GetCfgItemByIDX(int idx)
    {
        // Returns null when no row matches.
        return lstLanguage.Find(l => l.m_idx == idx);
    }
}
