namespace CfgDef
{
    // 牌桌样式，存于 PlayerPrefs "SYPoker_TableStyle"
    public enum eumTableStyle
    {
        blueStyle = 0,
        greenStyle = 1,
    }
}
