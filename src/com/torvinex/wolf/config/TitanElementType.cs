namespace com.torvinex.wolf.config
{
    /// <summary>Element of a titan or enhance material; Fire is the zero value, Wildcard matches every element.</summary>
    public enum TitanElementType
    {
        TitanElementFire = 0,
        TitanElementNature,
        TitanElementLightning,
        TitanElementDeath,
        TitanElementIce,
        TitanElementWildcard
    }
}
