/*
 * One recharge tier with display texts localized by ConfCharge, an icon and a price string.
 */
namespace CfgDef
{
    // 充值档位（Charge.json）
    public class CFG_Charge
    {
        public int m_ID;
        public string m_Name;
        public string m_Brief;
        public string m_Icon;
        public string m_Price;      // 人民币
    }
}
