namespace AutoUpdateRes
{
    /// <summary>
    /// Called when a config asset is ready.
    /// </summary>
    public delegate void CallbackConfig(AssetConfigInfo info);
}
