/*
 * Plain data for one row: an id, a name, an icon, a times count and a number.
 */
namespace CfgDef
{
    // 成员成就详情的一行
    public class MemHonorPlus
    {
        public int m_Id;
        public string m_HonorName;
        public string m_IconName;
        public int m_Times;
        public int m_HonorNum;
    }
}
