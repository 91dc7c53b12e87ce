namespace CfgDef
{
    // 筹码飞到终点后的回调
    public delegate void PlayChipCallBack();
}
