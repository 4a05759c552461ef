namespace com.torvinex.wolf.config
{
    /// <summary>Player groups an FAQ category is shown to (bits of its visibility field; 0 means everyone).</summary>
    [System.Flags]
    public enum FaqCategoryVisibilityFlags
    {
        NONE = 0,
        NEWBIES = 1,
        SPENDERS = 2,
        NEWBIE_AND_SPENDERS = NEWBIES | SPENDERS
    }
}
