/*
 * Maps a membership card value to its sprite name, read by ConfVipCardPic.
 */
namespace CfgDef
{
    // 会员卡图标（VipCardPic.json）
    public class CFG_VipCardPic
    {
        public int m_Vip;
        public string m_Pic;
    }
}
