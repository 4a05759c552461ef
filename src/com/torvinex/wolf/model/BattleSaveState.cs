namespace com.torvinex.wolf.model
{
    /// <summary>Progress of saving a battle result to the server.</summary>
    public enum BattleSaveState
    {
        NotSaved = 0,
        Saving,
        Saved
    }
}
