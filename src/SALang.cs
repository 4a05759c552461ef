/*
 * Sends text lookups to the Translator assigned from outside; without one, fills the bracketed
 * placeholders in the caller's fallback template.
 */
using System.Collections.Generic;
using System.Globalization;

public static class SALang
{
    public static ITranslator Translator;
    public static CultureInfo Culture = CultureInfo.CurrentCulture;

    public static bool HasTran(string id)
    {
        return Translator != null ? Translator.HasTran(id) : false;
    }

    public static string Tran(string id, string fallback = null)
    {
        return Tran(id, null, fallback);
    }

    public static string Tran(string id, Dictionary<string, string> replacements, string fallback = null)
    {
        if (Translator != null)
        {
            return Translator.Tran(id, replacements, fallback);
        }

        // With no translator, a null fallback returns null and null replacements return the
        // fallback unchanged; otherwise "[hour]h" with hour "2" gives "2h".
        return replacements == null || fallback == null ? fallback : ReplaceString(fallback, replacements);
    }

    public static string ReplaceString(string text, Dictionary<string, string> replacements)
    { 
        foreach (KeyValuePair<string, string> replacement in replacements)
        {
            text = text.Replace("[" + replacement.Key + "]", replacement.Value);
        }

        return text;
    }
}
