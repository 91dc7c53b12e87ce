namespace CfgDef
{
    // 地区与城市（City.json），两层：
    // 第一层 m_Mother 为 0，m_Type 1 热门区域、2 其他区域；
    // 第二层 m_Mother 为所属区域，m_Type 0 区域内城市、1 热门城市、2 热门省份
    public class CFG_City
    {
        public int m_ID;
        public int m_Mother;
        public int m_Type;
        public string m_Name;
    }
}
