using UnityEngine;

/// <summary>
/// Switchable features of the game's shaders, kept as keyword pairs on a material
/// ("LIGHTING_ON" / "LIGHTING_OFF").
/// </summary>
public static class MaterialUtils
{
    public enum EFeature
    {
        Lighting,
        Tinting
    }

    private static string Keyword(EFeature feature, bool on)
    {
        return feature.ToString().ToUpperInvariant() + (on ? "_ON" : "_OFF");
    }

    /// <summary>The feature's state on the material; defaultValue when the material sets neither keyword.</summary>
    public static bool GetMaterialFeature(Material material, EFeature feature, bool defaultValue)
    {
        if (material == null)
        {
            return defaultValue;
        }
        if (material.IsKeywordEnabled(Keyword(feature, true)))
        {
            return true;
        }
        if (material.IsKeywordEnabled(Keyword(feature, false)))
        {
            return false;
        }
        return defaultValue;
    }

    public static void SetMaterialFeature(Material material, EFeature feature, bool on)
    {
        if (material == null)
        {
            return;
        }
        material.EnableKeyword(Keyword(feature, on));
        material.DisableKeyword(Keyword(feature, !on));
    }
}
