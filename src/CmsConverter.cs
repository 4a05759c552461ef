using UnityEngine;

/// <summary>Converts values as the content system writes them.</summary>
public static class CmsConverter
{
	/// <summary>Colour from a "RRGGBB" or "RRGGBBAA" hex string.</summary>
	public static Color ParseColor(string value)
	{
		return StringUtils.GetColorFromHexString(value);
	}
}
