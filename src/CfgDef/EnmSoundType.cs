/*
 * Sound kinds for the end of a chip flight; only NONE is defined.
 */
namespace CfgDef
{
    // 筹码飞行结束时播放的音效
    public enum EnmSoundType
    {
        NONE = 0,
    }
}
