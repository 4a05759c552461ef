namespace com.torvinex.wolf.config
{
    /// <summary>Where in the app an Android permission is asked for; Startup is the zero value.</summary>
    public enum PermissionArea
    {
        Startup = 0
    }
}
