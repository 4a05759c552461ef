/// <summary>Names of bundles and resource folders per level of detail.</summary>
public static class LODUtils
{
    /// <summary>High detail uses the plain id; other levels add a suffix, e.g. "core_low".</summary>
    public static string FormatForLOD(string id, ELODLevel lod)
    {
        switch (lod)
        {
            case ELODLevel.High:
                return id;
            case ELODLevel.Low:
                return id + Constants.RESOURCES_LOW_LOD_PREFIX;
            default:
                return id + "_appearance";
        }
    }
}
