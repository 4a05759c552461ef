namespace com.torvinex.wolf.commands
{
    /// <summary>App store a purchase is made through.</summary>
    public enum StoreType
    {
        UNKNOWN_STORE = 0,
        GOOGLE_PLAY,
        APP_STORE
    }
}
