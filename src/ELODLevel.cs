/// <summary>Level of detail for assets, lighting and animation. Constants.LodLevels lists every value; bundle fallback tries them from the last down.</summary>
public enum ELODLevel
{
    ELODLevelAppearance = 0,
    Low,
    High
}
