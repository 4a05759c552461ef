namespace com.torvinex.wolf.liveconfig
{
    /// <summary>Whose scores a points event ranks: single players, or kingdoms (alliances).</summary>
    public enum LeaderboardEventType
    {
        Player, Kingdom
    }
}
