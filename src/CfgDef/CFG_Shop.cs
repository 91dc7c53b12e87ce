namespace CfgDef
{
    // 商城商品（Store.json）：
    // m_Type 2 会员卡（id 即 vip，m_C2_A 可创建俱乐部数），m_Type 3 俱乐部星级（id 即 club_lvl，m_C1_A 成员上限，m_C2_A 管理员上限）
    public class CFG_Shop
    {
        public int m_ID;
        public int m_Type;
        public string m_Name;
        public string m_Brief;
        public string m_Icon;
        public float m_Cost;        // 钻石
        public int m_Time;          // 有效天数，0 为永久
        public int m_C1_A;
        public int m_C2_A;
        public int m_status;        // 50 未开售（不显示），99 未开放
    }
}
