/*
 * Loads career tiers sorted by hands and replaces their texts with the current language's
 * versions. It also maps a hand count to the title of the highest tier reached.
 */
using System.Collections.Generic;
using Cfg;
using CfgDef;

// 生涯等级表，按手数从少到多
public class ConfCareer : Singleton<ConfCareer>
{
    const string FILE = "Career";
    const int TEXT_TITLE = 60050000;    // 称号的语言表 id：TEXT_TITLE + m_ID
    const int TEXT_DESC = 60051000;     // 说明：TEXT_DESC + m_ID
    const int TEXT_MESSAGE = 60052000;  // 达成通知：TEXT_MESSAGE + m_ID

    List<CFG_Career> lstCareer = new List<CFG_Career>();

    public override bool Initiate()
    {
        lstCareer = ConfLoader.LoadRows<CFG_Career>(FILE);
        // Sorting before LanguageChange is safe because texts are matched by id, not by position.
        lstCareer.Sort((a, b) => a.m_hands.CompareTo(b.m_hands));
        LanguageChange();
        return lstCareer.Count > 0;
    }

    public void LanguageChange()
    {
        // Reads the file again each time, so the fallback texts are always the table's own rather
        // than an earlier localized version.
        foreach (CFG_Career source in ConfLoader.LoadRows<CFG_Career>(FILE))
        {
            CFG_Career career = GetCareerByID(source.m_ID);
            if (career != null)
            {
                career.m_title = StringUtility.Localize(TEXT_TITLE + source.m_ID, source.m_title);
                career.m_desc = StringUtility.Localize(TEXT_DESC + source.m_ID, source.m_desc);
                career.m_message = StringUtility.Localize(TEXT_MESSAGE + source.m_ID, source.m_message);
            }
        }
    }

    public List<CFG_Career> GetCareerConf()
    {
        return lstCareer;
    }

    public CFG_Career GetCareerByID(int id)
    {
        return lstCareer.Find(c => c.m_ID == id);
    }

    // 已达成的最高称号
    public string GetCarreName(int hands)
    {
        string title = string.Empty;
        foreach (CFG_Career career in lstCareer)
        {
            // Example with tiers at 0, 100 and 500 hands: 250 hands stops at the 500 tier and
            // returns the 100-hand title. Fewer hands than the first tier returns an empty string.
            if (hands < career.m_hands)
            {
                break;
            }
            title = career.m_title;
        }
        return title;
    }
}
