namespace com.torvinex.wolf.config
{
    /// <summary>Log channel names for code in the config namespace; same strings as LogChannels.</summary>
    public static class LogChannel
    {
        public const string resource = LogChannels.Resource;
        public const string UI = LogChannels.UI;
        public const string Gameplay = "gameplay";
    }
}
