/*
 * Four card-face styles, numbered 0 to 3 starting from the default.
 */
namespace CfgDef
{
    // 牌面样式，存于 PlayerPrefs "SYPoker_PokerStyle"
    public enum eumPokerStyle
    {
        defaultstyle = 0,
        ColorStyle1 = 1,
        ColorStyle2 = 2,
        greenStyle = 3,
    }
}
