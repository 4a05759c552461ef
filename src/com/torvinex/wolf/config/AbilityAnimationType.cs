namespace com.torvinex.wolf.config
{
    /// <summary>Animation a troop plays for an ability; Attack is the zero value.</summary>
    public enum AbilityAnimationType
    {
        Attack = 0,
        Travel
    }
}
