namespace com.torvinex.wolf.config
{
    /// <summary>Value a perk modifies; Unassigned is the zero value.</summary>
    public enum PerkModifierType
    {
        Unassigned = 0,
        OffensiveGoldBonus,
        DefensiveHpMultiplier,
        DailyElementBonusMana,
        AllianceMemberCapAdd,
        AllianceMaxPortalLevel
    }
}
