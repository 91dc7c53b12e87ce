namespace CfgDef
{
    // 自动操作（轮到自己之前预选的动作）
    public enum AduoOper
    {
        NONE = 0,
        CHECK_OR_FOLD = 1,  // 看或弃
        CALL_SOME = 2,      // 跟注（指定数目）
        CALL_ANY = 3,       // 跟任何注
        FLOD = 4,           // 弃牌
        Check = 5,          // 看牌
        All_In = 6,         // 全下
    }
}
