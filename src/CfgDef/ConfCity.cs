/*
 * Loads the two-level region and city table and localizes the names. It serves the first level,
 * and the children of a region, as dictionaries filled in m_Type order. CurLevel and
 * SelectMotherID are shared state that UICity sets and reads between screens.
 */
using System.Collections.Generic;
using System.Linq;
using Cfg;
using CfgDef;

// 地区城市表，两层（见 CFG_City）。UICity 按字典顺序画分组标题，所以每层都按 m_Type 排好
public class ConfCity : Singleton<ConfCity>
{
    const string FILE = "City";
    const int TEXT_NAME = 60020000;     // 名字的语言表 id：TEXT_NAME + m_ID

    public int CurLevel;            // UICity 当前显示的层：0 区域，1 城市
    public int SelectMotherID;      // 选中的第一层区域

    List<CFG_City> lstCity = new List<CFG_City>();
    Dictionary<int, CFG_City> dicFirst = new Dictionary<int, CFG_City>();

    public override bool Initiate()
    {
        lstCity = ConfLoader.LoadRows<CFG_City>(FILE);
        LanguageChange();
        // The first level is built once at startup from rows whose m_Mother is 0.
        dicFirst = SortedByType(lstCity.Where(c => c.m_Mother == 0));
        return lstCity.Count > 0;
    }

    public void LanguageChange()
    {
        List<CFG_City> source = ConfLoader.LoadRows<CFG_City>(FILE);
        for (int i = 0; i < lstCity.Count && i < source.Count; i++)
        {
            // Paired by position with a fresh copy of the file, so the fallback is always the
            // table's text.
            lstCity[i].m_Name = StringUtility.Localize(TEXT_NAME + source[i].m_ID, source[i].m_Name);
        }
    }

    public string SelectMotherName
    {
        get { return GetCityName(SelectMotherID); }
    }

    // 第一层：热门区域在前，其他区域在后
    public Dictionary<int, CFG_City> GetFirstList()
    {
        return dicFirst;
    }

    // 区域下的第二层：区域内城市、热门城市、热门省份
    public Dictionary<int, CFG_City> GetSecoudSubList(int motherID)
    {
        // Built afresh on each call. motherID 0 gives an empty map, so the top level is never
        // returned as its own children.
        return SortedByType(lstCity.Where(c => c.m_Mother == motherID && motherID != 0));
    }

    public CFG_City GetCityItem(int id)
    {
        return lstCity.Find(c => c.m_ID == id);
    }

    // 按显示的名字找（创建俱乐部时从标签取回城市）
    public CFG_City GetCityItem(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        // Matches the localized name, so it only finds cities under the language currently loaded.
        // Returns null for empty input or when nothing matches.
        return lstCity.Find(c => c.m_Name == name);
    }

    public string GetCityName(int id)
    {
        CFG_City city = GetCityItem(id);
        return city != null ? city.m_Name : string.Empty;
    }

    static Dictionary<int, CFG_City> SortedByType(IEnumerable<CFG_City> cities)
    {
        Dictionary<int, CFG_City> dic = new Dictionary<int, CFG_City>();
        // OrderBy is stable, so rows with the same m_Type keep their table order.
        foreach (CFG_City c in cities.OrderBy(c => c.m_Type))
        {
            dic[c.m_ID] = c;
        }
        return dic;
    }
}
