namespace AutoUpdateRes
{
    /// <summary>
    /// Called when an asset's download ends.
    /// </summary>
    public delegate void CallbackLoader(AssetInfo info);
}
