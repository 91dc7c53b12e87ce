/*
 * One emote row from the action table: animation name, play mode and frame count, scale range,
 * cost item and amount, then the per-stage frame, scale and time values that the m_Type modes use.
 */
namespace CfgDef
{
    // 互动表情（Action.json）
    // m_Type 1 放大飞到目标，2 先飞到中间再到目标，3 分三段播放（m_*1..3）
    public class CFG_Action
    {
        public int m_idx;
        public string m_Action;     // 动画资源名
        public int m_Type;
        public int m_Frame;
        public float m_Scale1;
        public float m_Scale2;
        public CFG_Item m_Cost;
        /// <summary>
        /// ActionItem shows this amount and labels a value of zero or less as free.
        /// </summary>
        public int m_Num;

        public int m_Start1;
        public int m_End1;
        public int m_Frame1;
        public float m_SS1;
        public float m_SE1;

        public int m_Start2;
        public int m_End2;
        public int m_Frame2;
        public float m_SS2;
        public float m_SE2;
        public int m_Time2;

        public int m_Start3;
        public int m_Frame3;
        public float m_SS3;
        public float m_SE3;
        public int m_Time3;
    }
}
