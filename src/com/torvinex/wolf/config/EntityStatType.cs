namespace com.torvinex.wolf.config
{
    /// <summary>How an entity stat value is shown; Number is the zero value.</summary>
    public enum EntityStatType
    {
        Number = 0
    }
}
