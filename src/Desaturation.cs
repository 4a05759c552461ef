/*
 * Sets global shader state for a desaturation effect: a keyword switches it on or off, and global
 * values give its strength, radius and centre to every shader reading these names.
 */
using UnityEngine;

public static class Desaturation
{
    private const string DESATURATION_KEYWORD = "DESATURATION_ON";
    private const string DESATURATION_FACTOR = "_DesaturationFactor";
    private const string DESATURATION_RADIUS = "_DesaturationRadius";
    private const string DESATURATION_CENTRE = "_DesaturationCentre";

    public static void SetDesaturationEnabled(bool enabled)
    {
        if (enabled)
        {
            Shader.EnableKeyword(DESATURATION_KEYWORD);
        }
        else
        {
            Shader.DisableKeyword(DESATURATION_KEYWORD);
        }
    }

    public static void SetDesaturationFactor(float factor)
    {
        // The factor is clamped to 0..1, e.g. 1.5 is stored as 1 and -0.2 as 0.
        Shader.SetGlobalFloat(DESATURATION_FACTOR, Mathf.Clamp01(factor));
    }

    public static void SetDesaturationRadius(float radius)
    {
        Shader.SetGlobalFloat(DESATURATION_RADIUS, radius);
    }

    public static void SetDesaturationCentre(Vector3 position)
    {
        Shader.SetGlobalVector(DESATURATION_CENTRE, position);
    }
}
