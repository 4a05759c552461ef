namespace com.torvinex.wolf.config
{
    /// <summary>Screen shake strength; AutoShake (scaled by size) is the zero value.</summary>
    public enum ScreenShakeScale
    {
        AutoShake = 0
    }
}
