/*
 * Owner permission flags for one small-blind level, looked up by ConfPromission.
 */
namespace CfgDef
{
    // 各小盲级别下房主对玩家的权限（Promission.json）
    public class CFG_Promission
    {
        public int m_SmallBlind;
        public bool m_bSetMaxBuy;
        public bool m_bKick;
        public bool m_bBanSitdown;
        public bool m_bBanSpeak;
    }
}
