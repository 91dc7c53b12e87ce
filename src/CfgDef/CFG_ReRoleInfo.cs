/*
 * One player's record in a hand review: identity, hand-type text, winnings, fold state, insurance
 * and payment values, and cards.
 */
using System.Collections.Generic;

namespace CfgDef
{
    // 牌局回顾中一名玩家的一手牌
    public class CFG_ReRoleInfo
    {
        public string m_RoleName;
        public int m_RoleId;
        public int m_Head;
        public string m_CardType;
        public int m_WinNum;
        public int m_isFold;        // 0 未弃牌，1 下注后未到结算，2 结算时弃牌
        public int m_isShowPoker;
        public int m_iBuyInsurance;
        public int m_iPayNum;
        public int m_iDeuceSevenNum;
        /// <summary>
        /// Created empty, so a new record has no cards rather than null.
        /// </summary>
        public List<int> m_lstCard = new List<int>();
    }
}
