namespace com.torvinex.wolf.config
{
    /// <summary>State of a quest; Hidden is the zero value.</summary>
    public enum QuestStates
    {
        Hidden = 0
    }
}
