namespace com.torvinex.wolf.config
{
    /// <summary>Building classification. UndefinedBuildingType (alias BuildingTypeNone) is the zero value: such buildings are classified from their data.</summary>
    public enum BuildingType
    {
        UndefinedBuildingType = 0,
        BuildingTypeNone = UndefinedBuildingType,
        Default,
        Castle,
        Titan,
        TroopPortal,
        Chargeable,
        Production,
        Storage,
        TroopUnlock,
        MithrilUpgradeable,
        TitanDefence,
        TitanBattleTroop,
        RelicBuilding,
        Blacksmith
    }
}
