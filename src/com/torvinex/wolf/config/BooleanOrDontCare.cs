namespace com.torvinex.wolf.config
{
    /// <summary>Three-state condition used by selectors and contexts; False is the zero value.</summary>
    public enum BooleanOrDontCare
    {
        False = 0,
        True,
        DontCare
    }
}
