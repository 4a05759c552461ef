namespace com.torvinex.wolf.model
{
    /// <summary>Whether a contest state update came with the sync or live.</summary>
    public enum ContestStateUpdatePeriod
    {
        AtSync = 0,
        Live
    }
}
