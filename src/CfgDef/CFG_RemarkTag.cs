/*
 * One tag color row keyed by m_ID, which ConfTagColor matches against a RemarkTagType value.
 */
namespace CfgDef
{
    // 备注标签颜色（TagColor.json），0..255
    public class CFG_RemarkTag
    {
        public int m_ID;
        public float m_R;
        public float m_G;
        public float m_B;
    }
}
