namespace com.torvinex.wolf.config
{
    /// <summary>Kind of game bonus applied to a command.</summary>
    public enum GameBonusType
    {
        None = 0
    }
}
