/*
 * One career tier: the hands needed, display texts that ConfCareer localizes, and gold and diamond
 * values.
 */
namespace CfgDef
{
    // 生涯等级（Career.json）：累计 m_hands 手达成
    public class CFG_Career
    {
        public int m_ID;
        public int m_hands;
        public string m_title;
        public string m_desc;
        public string m_message;    // 达成时的通知
        public int m_gold;
        public int m_diamond;
    }
}
