namespace com.torvinex.wolf.config
{
    /// <summary>Kinds of resource a player holds, spends or earns. NA (alias ResourceTypeNone) is the zero value, omitted on the wire.</summary>
    public enum ResourceType
    {
        NA = 0,
        ResourceTypeNone = NA,
        Gold,
        Premium,
        Honour,
        Platinum,
        Stones,
        Mithril,
        MithrilResetToken,
        Onyx,
        Morale,
        ContestPoints,
        ArenaSeasonPoints,
        EventResource1,
        Chest,
        Custom
    }
}
