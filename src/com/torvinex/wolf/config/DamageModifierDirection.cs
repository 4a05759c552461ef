namespace com.torvinex.wolf.config
{
    /// <summary>Which damage a modifier changes; DamageOnly is the zero value.</summary>
    public enum DamageModifierDirection
    {
        DamageOnly = 0
    }
}
