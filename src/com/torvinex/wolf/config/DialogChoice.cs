namespace com.torvinex.wolf.config
{
    /// <summary>Dialog an action opens; NoDialog is the zero value.</summary>
    public enum DialogChoice
    {
        NoDialog = 0
    }
}
