namespace com.torvinex.wolf.config
{
    /// <summary>Kind of contest; ContestTypeUnknown is the zero value.</summary>
    public enum ContestType
    {
        ContestTypeUnknown = 0,
        War,
        RelicWar
    }
}
