namespace com.torvinex.wolf.commands
{
    /// <summary>When a notification reached the client: from history, missed while away (at sync) or live.</summary>
    public enum NotificationPeriod
    {
        Historic = 0,
        AtSync,
        Live
    }
}
