/// <summary>LogChannels.Ui, the spelling the leaderboard loaders use for LogChannels.UI.</summary>
public static class LogChannelsExtensions
{
    extension(LogChannels)
    {
        public static string Ui => LogChannels.UI;
    }
}
