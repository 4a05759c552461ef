namespace com.torvinex.wolf.config
{
    /// <summary>Rule for titan use in a contest; ContestTitanRuleNone is the zero value.</summary>
    public enum ContestTitanRuleType
    {
        ContestTitanRuleNone = 0,
        ContestTitanRuleOnlyUseOnce
    }
}
