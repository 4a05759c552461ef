/*
 * Maps each config name to one file and gives ConfigHandle exists, read, write and delete on it;
 * for "gameconfig" the path ends in config/gameconfig.bytes.
 */
using System.IO;
using UnityEngine;

namespace raksha.Config
{
    /// <summary>The config files cached on the device, one per config name, under Application.persistentDataPath/config.</summary>
    public static class ConfigCache
    {
        public static string PathOf(string name)
        {
            return Path.Combine(Application.persistentDataPath, "config", name + ".bytes");
        }

        public static bool Exists(string name)
        {
            return File.Exists(PathOf(name));
        }

        public static byte[] Read(string name)
        {
            return File.ReadAllBytes(PathOf(name));
        }

        public static void Write(string name, byte[] bytes)
        {
            var path = PathOf(name);
            // File.WriteAllBytes does not create folders, so the config folder is made first when
            // it is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        public static void Delete(string name)
        {
            File.Delete(PathOf(name));
        }
    }
}
