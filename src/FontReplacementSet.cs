using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Prefab of replacement fonts for a language whose script the default fonts lack: each default font
/// (by index) is swapped for its replacement.
/// </summary>
public class FontReplacementSet : MonoBehaviour
{
    [SerializeField] private UIFont[] defaultFonts = new UIFont[0];
    [SerializeField] private UIFont[] replacementFonts = new UIFont[0];

    /// <summary>The replacement-font prefab for the language, null when its default fonts suffice.</summary>
    public static UnityAsset GetCustomFont(string language)
    {
        if (Config.Shared == null || string.IsNullOrEmpty(language))
        {
            return null;
        }
        LanguageAsset asset = Config.Shared.GetLanguageAssetById(language);
        if (asset != null && asset.replacementFont != null)
        {
            return asset.replacementFont;
        }
        switch (language.ToLowerInvariant())
        {
            case "ja": return Config.UIConfig.customJapanFont;
            case "ko": return Config.UIConfig.customKoreanFont;
            default: return null;
        }
    }

    /// <summary>Points every label that uses a default font at its replacement.</summary>
    public void Replace()
    {
        foreach (UILabel label in FindObjectsOfType<UILabel>())
        {
            int index = System.Array.IndexOf(defaultFonts, label.bitmapFont);
            if (label.bitmapFont != null && index >= 0 && index < replacementFonts.Length && replacementFonts[index] != null)
            {
                label.bitmapFont = replacementFonts[index];
            }
        }
    }
}
