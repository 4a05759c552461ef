using com.torvinex.wolf.config;

/// <summary>
/// What a castle upgrade unlocks for one kind of building: more of it, a first one, or a new level.
/// </summary>
public class BuildingCastleUnlock
{
    public BuildingTemplate template;
    public int AddCount;
    public bool IsNew;
    public bool ChangedLevel;
}
