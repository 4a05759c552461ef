namespace com.torvinex.wolf.commands
{
    /// <summary>Why a player is reported.</summary>
    public enum ReportReason
    {
        OffensivePlayerName = 0,
        OffensiveAllianceName
    }
}
