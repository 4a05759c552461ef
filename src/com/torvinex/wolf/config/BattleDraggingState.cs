namespace com.torvinex.wolf.config
{
    /// <summary>What is being dragged in battle; AnyDraggingState (no condition) is the zero value.</summary>
    public enum BattleDraggingState
    {
        AnyDraggingState = 0,
        NotDragging,
        TroopButton,
        SpellButton
    }
}
