namespace com.torvinex.wolf.config
{
    /// <summary>How a squad finds its path; Solo is the zero value.</summary>
    public enum SquadPathfinderMode
    {
        Solo = 0
    }
}
