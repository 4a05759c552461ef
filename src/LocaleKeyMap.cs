/*
 * Maps Unity's SystemLanguage values to two-letter language codes and works out the device's code,
 * splitting Chinese into a regional variant. GetSystemIso6391Key looks up
 * Application.systemLanguage in Map. It then passes the result through the Chinese check, which
 * reads the country code from PluginListener. An unmapped language ends in the caller's fallback.
 * GetLocaleCode separately cleans a raw locale string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocaleKeyMap
{
    /// <summary>
    /// Languages missing from this table have no code. Chinese maps to the bare "zh", which
    /// ProcessKeyFromIso6391 later expands, and SerboCroatian maps to "hr".
    /// </summary>
    public static readonly Dictionary<SystemLanguage, string> Map = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.Afrikaans, "af"},
        {SystemLanguage.Basque, "eu"},
        {SystemLanguage.Belarusian, "be"},
        {SystemLanguage.Arabic, "ar"},
        {SystemLanguage.Bulgarian, "bg"},
        {SystemLanguage.Catalan, "ca"},
        {SystemLanguage.Chinese, "zh"},
        {SystemLanguage.Czech, "cs"},
        {SystemLanguage.Danish, "da"},
        {SystemLanguage.Dutch, "nl"},
        {SystemLanguage.English, "en"},
        {SystemLanguage.Estonian, "et"},
        {SystemLanguage.Faroese, "fo"},
        {SystemLanguage.Finnish, "fi"},
        {SystemLanguage.French, "fr"},
        {SystemLanguage.German, "de"},
        {SystemLanguage.Greek, "el"},
        {SystemLanguage.Hebrew, "he"},
        {SystemLanguage.Hungarian, "hu"},
        {SystemLanguage.Icelandic, "is"},
        {SystemLanguage.Indonesian, "id"},
        {SystemLanguage.Italian, "it"},
        {SystemLanguage.Japanese, "ja"},
        {SystemLanguage.Korean, "ko"},
        {SystemLanguage.Latvian, "lv"},
        {SystemLanguage.Lithuanian, "lt"},
        {SystemLanguage.Norwegian, "no"},
        {SystemLanguage.Polish, "pl"},
        {SystemLanguage.Portuguese, "pt"},
        {SystemLanguage.Romanian, "ro"},
        {SystemLanguage.Russian, "ru"},
        {SystemLanguage.SerboCroatian, "hr"},
        {SystemLanguage.Slovak, "sk"},
        {SystemLanguage.Slovenian, "sl"},
        {SystemLanguage.Spanish, "es"},
        {SystemLanguage.Swedish, "sv"},
        {SystemLanguage.Thai, "th"},
        {SystemLanguage.Turkish, "tr"},
        {SystemLanguage.Ukrainian, "uk"},
        {SystemLanguage.Vietnamese, "vi"},
    };

    public static string GetIso6391Key(SystemLanguage lang, string fallback = null)
    {
        Map.TryGetValue(lang, out fallback);
        return fallback;
    }

    public static string GetSystemIso6391Key(string fallback)
    {
        string key = GetIso6391Key(Application.systemLanguage, null);
        key = ProcessKeyFromIso6391(key);

        // A null from an unmapped language, or an empty code, is replaced by the caller's
        // fallback.
        if (string.IsNullOrEmpty(key))
        {
            key = fallback;
        }

        return key;
    }

    private static string ProcessKeyFromIso6391(string key)
    {
        // Special case for chinese language
        if (key == "zh")
        {
            string loc = GetLocale();
            // "hk" is tested before "cn", and both are substring matches on the lowercased country
            // code; any other code, or none, gives "zh-tw".
            if (!string.IsNullOrEmpty(loc) && loc.ToLower().Contains("hk"))
            {
                key = "zh-hk";
            }
            else if (!string.IsNullOrEmpty(loc) && loc.ToLower().Contains("cn"))
            {
                key = "zh-cn";
            }
            else
            {
                key = "zh-tw";
            }
        }

        return key;
    }

    public static string GetLocaleCode(string locale)
    {
        if (string.IsNullOrEmpty(locale))
        {
            return string.Empty;
        }

        int atIndex = locale.IndexOf('@');
        // Only a positive index truncates, so an '@' at position 0 stays in place;
        // "en@currency=EUR" becomes "en".
        if (atIndex > 0)
        {
            locale = locale.Substring(0, atIndex);
        }

        // Double-quote characters are removed anywhere in the string, so fr wrapped in quotes
        // becomes fr.
        locale = locale.Replace("\"", string.Empty);

        // A code that is not two characters long is only logged and is still returned.
        if (locale.Length != 2)
        {
            Logger.InfoCh("config", "Unknown locale - " + locale);
        }

        return locale;
    }

    public static string GetLocale()
    {
        return PluginListener.Instance.GetCountryCode();
    }
}
