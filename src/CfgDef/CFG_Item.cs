namespace CfgDef
{
    // 道具（货币）id，与 CFG_Delay.m_Type、CFG_Fee.iCostType 同一编号
    public enum CFG_Item
    {
        ITEM_GOLD_ID = 100001,  // 金币
        ITEM_COIN_ID = 100002,  // 钻石
    }
}
