namespace com.torvinex.wolf.config
{
    /// <summary>Player preference a notification belongs to; NotificationPrefUnknown is the zero value.</summary>
    public enum NotificationPref
    {
        NotificationPrefUnknown = 0
    }
}
