using System.Collections.Generic;
using UnityEngine;

/// <summary>Extension forms of the string helpers: translation, "[key]" replacement and hex colours.</summary>
public static class StringExtensions
{
    /// <summary>Translates the string used as a translation id.</summary>
    public static string Tran(this string id)
    {
        return Lang.Tran(id);
    }

    /// <summary>Replaces every "[key]" with its value.</summary>
    public static string ReplaceString(this string text, Dictionary<string, string> replacements)
    {
        return SALang.ReplaceString(text, replacements);
    }

    public static Color GetColorFromHexString(this string hex)
    {
        return StringUtils.GetColorFromHexString(hex);
    }
}
