namespace com.torvinex.wolf.config
{
    /// <summary>Goal of a titan trial; TTTUnknown is the zero value.</summary>
    public enum TitanTrialType
    {
        TTTUnknown = 0,
        TTTWin,
        TTTMastery,
        TTTLevel
    }
}
