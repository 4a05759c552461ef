using System.Globalization;
using UnityEngine;

/// <summary>Number and colour formatting for display.</summary>
public static class StringUtils
{
    /// <summary>The number with thousands separators, e.g. 12345 as "12,345" (decimals places after the point).</summary>
    public static string AddCommasToNumber(double number, int decimals = 0)
    {
        return number.ToString("N" + Mathf.Max(0, decimals), CultureInfo.InvariantCulture);
    }

    /// <summary>A fraction as a percentage without the sign, e.g. 0.25 with "0" as "25".</summary>
    public static string Percent(float fraction, string format = "0")
    {
        return (fraction * 100f).ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>The position as a localised ordinal, e.g. 1 as "1st", 12 as "12th", 23 as "23rd".</summary>
    public static string AddOrdinalLoc(int position)
    {
        string suffix = "th";
        int lastTwo = position % 100;
        if (lastTwo < 11 || lastTwo > 13)
        {
            switch (position % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return Lang.Tran("ordinal-" + suffix, "number", position.ToString(CultureInfo.InvariantCulture), "[number]" + suffix);
    }

    /// <summary>Colour from "RRGGBB" or "RRGGBBAA" (a leading '#' is allowed); white if it can't be read.</summary>
    public static Color GetColorFromHexString(string hex)
    {
        if (string.IsNullOrEmpty(hex))
        {
            return Color.white;
        }
        hex = hex.TrimStart('#');
        uint value;
        if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
        {
            return Color.white;
        }
        if (hex.Length == 6)
        {
            value = (value << 8) | 0xFF;
        }
        return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
    }
}
