namespace com.torvinex.wolf.config
{
    /// <summary>Tags marking how an ability is used.</summary>
    public enum AbilityTag
    {
        Primary = 0,
        ManualCast
    }
}
