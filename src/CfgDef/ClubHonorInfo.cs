/*
 * One member row for the club achievement board: id, icon, name, hands, honor count, rank, and
 * whether the rank is shown.
 */
namespace CfgDef
{
    // 俱乐部成就榜的一名成员
    public class ClubHonorInfo
    {
        public int m_id;
        public int m_icon;
        public string m_strName;
        public int m_iCurHands;
        public int m_iCurHonorNum;
        public int m_iCurActualRank;
        public bool m_iCurIsShowRank;
    }
}
