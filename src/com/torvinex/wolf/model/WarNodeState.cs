namespace com.torvinex.wolf.model
{
    /// <summary>Outcome of a war node for the player.</summary>
    public enum WarNodeState
    {
        NotAttacked = 0,
        Won,
        Lost
    }
}
