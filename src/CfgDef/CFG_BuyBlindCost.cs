namespace CfgDef
{
    // 买入服务费（BuyBlindCost.json）：买入不少于 m_Buy 时收 m_Cost 金币
    public class CFG_BuyBlindCost
    {
        public int m_Buy;
        public long m_Cost;
    }
}
