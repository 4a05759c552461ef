namespace com.torvinex.wolf.config
{
    /// <summary>How a squad derives its own position from its troops; Average is the zero value.</summary>
    public enum SquadPositionMode
    {
        Average = 0
    }
}
