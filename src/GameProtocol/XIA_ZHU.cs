namespace GameProtocol
{
    /// <summary>
    /// Numeric values are fixed by the protocol; NONE = 0 means no bet chosen.
    /// </summary>
    public enum XIA_ZHU//押注类型
    {
        NONE = 0,
        TIE = 1,
        BANKER = 2,
        PLAYER = 3,
        BPAIR = 4,//庄对
        PPAIR = 5,//闲对
        SUPER_SIX = 6,//超六
    }
}
