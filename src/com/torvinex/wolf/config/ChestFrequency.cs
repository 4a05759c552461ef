namespace com.torvinex.wolf.config
{
    /// <summary>How often a chest turns up; Common is the zero value.</summary>
    public enum ChestFrequency
    {
        Common = 0
    }
}
