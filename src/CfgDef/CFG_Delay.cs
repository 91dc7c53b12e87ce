namespace CfgDef
{
    // 第 m_Times 次加时的花费（Delay.json）；m_Type 为 CFG_Item
    public class CFG_Delay
    {
        public int m_Times;
        public int m_Type;
        public int m_Cost;
    }
}
