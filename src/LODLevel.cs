/// <summary>Short names for the level-of-detail values that views compare against.</summary>
public static class LODLevel
{
    public const ELODLevel Low = ELODLevel.Low;
    public const ELODLevel High = ELODLevel.High;
}
