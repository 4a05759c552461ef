using System;

/// <summary>Small maths helpers for the battle simulation.</summary>
public static class SAMath
{
    /// <summary>Rounds to the given number of decimal digits (halves to even), so simulation steps repeat exactly.</summary>
    public static float Round(float value, int digits = 0)
    {
        return (float)Math.Round(value, digits);
    }
}
