namespace CfgDef
{
    // 互动表情的一段动画
    public class ActionInfo
    {
        public int m_Frame;     // 帧率
        public int m_Start;     // 起始帧
        public int m_End;       // 结束帧，-1 为播完
        public float m_SS;      // 起始缩放
        public float m_SE;      // 结束缩放
        public int m_Time;      // 移动时间
    }
}
