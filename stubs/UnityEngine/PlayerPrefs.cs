// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// PlayerPrefs kept in a JSON file under Application.persistentDataPath; loaded lazily, written by Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps preferences in memory, loaded from a JSON file on first use, and writes them only when
    /// Save is called; unlike Unity, nothing is saved automatically on quit, and an unreadable file
    /// logs a warning and starts empty.
    /// </summary>
    public static class PlayerPrefs
    {
        // Values are stored typed: "i:" int, "f:" float, "s:" string.
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                try { prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
                catch (JsonException e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                return prefs ??= new Dictionary<string, string>();
            }
        }

        internal static void Forget() => prefs = null;

        static bool TryGet(string key, char kind, out string value)
        {
            value = null;
            if (key == null || !Prefs.TryGetValue(key, out string raw) || raw.Length < 2 || raw[0] != kind) return false;
            value = raw.Substring(2);
            return true;
        }

        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => TryGet(key, 's', out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Prefs[key] = "s:" + (value ?? "");
        public static bool HasKey(string key) => key != null && Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (key != null) Prefs.Remove(key); }
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            if (prefs == null) return;
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(prefs, Formatting.Indented));
            File.Move(tmp, FilePath, true);
        }
    }
}
