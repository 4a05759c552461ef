namespace com.torvinex.wolf.config
{
    /// <summary>How a world variable action applies its value; Add is the zero value.</summary>
    public enum WorldVariableMode
    {
        Add = 0,
        Set
    }
}
