namespace com.torvinex.wolf.config
{
    /// <summary>Side an ability may target, relative to the caster; Enemy is the zero value.</summary>
    public enum AbilityTargets
    {
        Enemy = 0,
        Friendly,
        Self
    }
}
