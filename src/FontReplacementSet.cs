using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Prefab of replacement fonts for a language whose script the default fonts lack: each default font
/// (by index) hands on to its replacement.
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

    /// <summary>
    /// Points each default font at its replacement, so every label that uses a default font, now or
    /// later, draws with the replacement.
    /// </summary>
    public void Replace()
    {
        for (int i = 0; i < defaultFonts.Length && i < replacementFonts.Length; i++)
        {
            if (defaultFonts[i] != null && replacementFonts[i] != null)
            {
                defaultFonts[i].replacement = replacementFonts[i];
                Logger.InfoCh("UI", "Font " + defaultFonts[i].name + " replaced by " + replacementFonts[i].name);
            }
        }
    }
}
