namespace com.torvinex.wolf.config
{
    /// <summary>Group of a notification; NotificationGroupUnknown is the zero value.</summary>
    public enum NotificationGroup
    {
        NotificationGroupUnknown = 0
    }
}
