namespace CfgDef
{
    // 牌局消息的分类
    public enum enumPokerNewType
    {
        Game = 0,   // 房间
        Club = 1,   // 俱乐部
        SNG = 2,
    }
}
