/*
 * Finds texts by id through a table built from the language config's translations when first
 * needed. The table is rebuilt whenever the config object changes. Every Tran overload funnels
 * into the one taking a replacement dictionary. That overload picks the found text or a fallback,
 * adds the id when ShowIds is set, then fills [key] markers through SALang.ReplaceString.
 */
using System.Collections.Generic;
using com.torvinex.wolf.langconfig;

/// <summary>
/// Translations from the language config. Texts may hold [key] markers that replacements fill; a
/// missing id falls back to the given text, else to the id itself.
/// </summary>
public static class Lang
{
    /// <summary>When set, translated texts are wrapped in their ids, to spot them on screen.</summary>
    public static bool ShowIds;

    /// <summary>
    /// The config the table was last built from; comparing against it tells Find when to rebuild.
    /// </summary>
    private static LangConfig indexed;
    private static Dictionary<string, string> texts = new Dictionary<string, string>();

    private static string Find(string id)
    {
        var config = Config.LangHandle.Data;
        // A reference comparison, so the same config object reuses the table and any new one
        // rebuilds it.
        if (config != indexed)
        {
            indexed = config;
            texts = new Dictionary<string, string>();
            if (config != null)
            {
                foreach (var t in config.translations)
                {
                    if (t != null && t.id != null)
                    {
                        // When an id appears twice, the later translation wins.
                        texts[t.id] = t.text;
                    }
                }
            }
        }
        string text;
        // A null id returns null here, because Dictionary rejects null keys.
        return id != null && texts.TryGetValue(id, out text) ? text : null;
    }

    public static bool HasTran(string id, bool logMissing = true)
    {
        bool has = Find(id) != null;
        if (!has && logMissing)
        {
            Logger.DebugCh(LogChannels.LocalisationAudit, "Missing translation", id);
        }
        return has;
    }

    public static string TranWithoutDebug(string id, string fallback = null)
    {
        return Find(id) ?? fallback ?? id;
    }

    public static string Tran(string id)
    {
        return Tran(id, (Dictionary<string, string>)null, null);
    }

    public static string Tran(string id, string fallback)
    {
        return Tran(id, (Dictionary<string, string>)null, fallback);
    }

    public static string Tran(string id, string key, string value, string fallback = null)
    {
        return Tran(id, new Dictionary<string, string> { { key, value } }, fallback);
    }

    public static string Tran(string id, string key, string value, string key2, string value2, string fallback = null)
    {
        return Tran(id, new Dictionary<string, string> { { key, value }, { key2, value2 } }, fallback);
    }

    public static string Tran(string id, Dictionary<string, string> replacements, string fallback = null)
    {
        string text = Find(id);
        if (text == null)
        {
            // Called only to log the missing id.
            HasTran(id);
            // E.g. Tran("x", "Hi") with no "x" returns "Hi". A fallback is never prefixed by
            // ShowIds.
            text = fallback ?? id ?? string.Empty;
        }
        else if (ShowIds)
        {
            text = "[" + id + "]" + text;
        }
        // Replacements fill fallback texts too.
        return replacements == null ? text : SALang.ReplaceString(text, replacements);
    }

    /// <summary>The description text of id, kept under id + "_desc".</summary>
    public static string TranDesc(string id, string fallback = null)
    {
        return Tran(id + "_desc", fallback);
    }
}
