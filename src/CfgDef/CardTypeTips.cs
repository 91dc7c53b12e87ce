/*
 * Result object filled by CardUtility.GetPokerType, with the five cards in comparison order.
 */
using System.Collections.Generic;

namespace CfgDef
{
    // 牌型结果：名字和组成牌型的五张牌
    public class CardTypeTips
    {
        public string m_strTypeName;
        public List<Poker> m_lstChooseCard = new List<Poker>();
    }
}
