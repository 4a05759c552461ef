/*
 * Builds each path by joining a name to Application.persistentDataPath. Save and Load catch any
 * exception and only log a warning, so a failed save is silent to the caller and a failed load
 * returns null. HasFile and Delete are not wrapped, and HasFile can be true for a file that Load
 * still cannot read.
 */
using System;
using System.IO;
using raksha;
using Raksha.Model;
using UnityEngine;

namespace com.torvinex.wolf.commands
{
    /// <summary>Keeps raksha records as files under Application.persistentDataPath.</summary>
    public static class ProtobufPersistence
    {
        private static string PathOf(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }

        public static void Save(RakshaItem item, string name)
        {
            try
            {
                RakshaFile.Write(PathOf(name), item);
            }
            catch (System.Exception e)
            {
                Logger.WarnCh("persist", "Could not save", name, e.Message);
            }
        }

        /// <summary>The saved record, or null when there is none or it cannot be read.</summary>
        public static T Load<T>(string name) where T : RakshaItem, new()
        {
            try
            {
                return RakshaFile.Read<T>(PathOf(name), Config.Root);
            }
            catch (System.Exception e)
            {
                Logger.WarnCh("persist", "Could not load", name, e.Message);
                // Null here means either no file or an unreadable one; callers cannot tell which
                // without HasFile.
                return null;
            }
        }

        public static bool HasFile(string name)
        {
            return File.Exists(PathOf(name));
        }

        public static void Delete(string name)
        {
            string path = PathOf(name);
            // A missing file is left alone, and any error from File.Delete itself reaches the
            // caller.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
