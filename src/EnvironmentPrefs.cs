using UnityEngine;

/// <summary>
/// PlayerPrefs kept apart per server environment: each key is stored under the name of the
/// selected environment, so logins and device state of one environment never leak into another.
/// </summary>
public static class EnvironmentPrefs
{
    private const string ENVIRONMENT_KEY = "Environment";

    /// <summary>
    /// Environment a fresh install uses: "local", the game server on this machine (127.0.0.1), so the
    /// client reaches no outside host unless another environment is chosen.
    /// </summary>
    public const string FIRST_ENVIRONMENT = "local";

    /// <summary>Name of the selected environment (a key of AppConfig.envConfigs).</summary>
    public static string environment
    {
        get { return PlayerPrefs.GetString(ENVIRONMENT_KEY, FIRST_ENVIRONMENT); }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                PlayerPrefs.DeleteKey(ENVIRONMENT_KEY);
            }
            else
            {
                PlayerPrefs.SetString(ENVIRONMENT_KEY, value);
            }
        }
    }

    private static string Key(string key)
    {
        return environment + "." + key;
    }

    public static bool HasKey(string key) { return PlayerPrefs.HasKey(Key(key)); }
    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Key(key)); }

    public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(Key(key), defaultValue); }
    public static void SetString(string key, string value)
    {
        // A null value removes the key, so a later read gives the caller's default again.
        if (value == null)
        {
            DeleteKey(key);
        }
        else
        {
            PlayerPrefs.SetString(Key(key), value);
        }
    }

    public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(Key(key), defaultValue); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Key(key), value); }

    /// <summary>PlayerPrefs has no long type, so longs are kept as text.</summary>
    public static long GetLong(string key, long defaultValue)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(Key(key), string.Empty), out value) ? value : defaultValue;
    }

    public static void SetLong(string key, long value) { PlayerPrefs.SetString(Key(key), value.ToString()); }
}
