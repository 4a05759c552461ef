namespace com.torvinex.wolf.commands
{
    /// <summary>Outcome of a game-service batch or of one response in it.</summary>
    public enum RespStatus
    {
        OK = 0,
        ERROR = 1,
        PLAYING_ON_ANOTHER_DEVICE = 2,
        RELOAD = 3,
        INVALID_TICKET = 4
    }
}
