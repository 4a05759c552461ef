namespace com.torvinex.wolf.config
{
    /// <summary>Seasonal theme of the canvas; Halloween is the zero value.</summary>
    public enum TimedThemeType
    {
        Halloween = 0
    }
}
