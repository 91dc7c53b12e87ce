namespace CfgDef
{
    // 收费项目（Fee.json）；1 俱乐部推送
    public class CFG_Fee
    {
        public int iID;
        public int iCostType;       // CFG_Item
        public int iNum;            // 花费
        public int iCount;          // 冷却秒数
    }
}
