/*
 * One hand in the hand review: time, totals, game flags, ids, club name, community cards and one
 * record per player.
 */
using System.Collections.Generic;

namespace CfgDef
{
    // 牌局回顾的一手牌
    public class CFG_ReView
    {
        public int m_ServerTime;
        public int m_TotalBet;
        public int m_Insurance;
        public int m_IsOmhaGame;
        public int m_JackPot;
        public long m_GameID;
        public int m_iTableID = -1;     // 比赛（SNG）的桌号，普通牌局为 -1
        public int m_HandNum;
        public string strClubName = string.Empty;
        /// <summary>
        /// Both lists start empty rather than null, so code can add to them right after
        /// construction.
        /// </summary>
        public List<int> m_CommunityPockers = new List<int>();
        public List<CFG_ReRoleInfo> m_lstAllRoleInfo = new List<CFG_ReRoleInfo>();
    }
}
