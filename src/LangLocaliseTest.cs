using UnityEngine;

/// <summary>Localisation test pass over label texts: while Enabled, texts are stretched by a third to show labels that cannot fit longer languages.</summary>
public static class LangLocaliseTest
{
    public static bool Enabled;

    public static string PostProcessUILabel(Object label, string text, bool isInput)
    {
        if (!Enabled || isInput || string.IsNullOrEmpty(text))
        {
            return text;
        }
        return text + new string('~', (text.Length + 2) / 3);
    }
}
