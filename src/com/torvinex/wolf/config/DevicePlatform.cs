namespace com.torvinex.wolf.config
{
    /// <summary>Platform a device runs on; UnknownPlatform is the zero value.</summary>
    public enum DevicePlatform
    {
        UnknownPlatform = 0,
        IOS,
        Android
    }
}
