namespace com.torvinex.wolf.input
{
    /// <summary>Game event raised in a world by a trigger action; Init is the zero value.</summary>
    public enum WorldGameEventType
    {
        Init = 0
    }
}
