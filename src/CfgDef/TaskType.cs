namespace CfgDef
{
    // 房主待办的类型：1 申请提升带入，2 申请进入房间，3 申请加入俱乐部
    public enum TaskType
    {
        TASK_TYPE_CHANGE_ROLEMAXBUY = 4,   // 房主直接修改玩家的最大带入
    }
}
