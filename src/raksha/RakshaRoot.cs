using System;
using System.Collections.Generic;

namespace raksha
{
    /// <summary>
    /// Holds the databases (game config, language config and the others) that records reach
    /// through GetDb, one per type.
    /// </summary>
    public class RakshaRoot
    {
        private readonly Dictionary<Type, RakshaDatabase> databases = new Dictionary<Type, RakshaDatabase>();

        public T GetDb<T>() where T : RakshaDatabase
        {
            RakshaDatabase db;
            lock (databases)
            {
                databases.TryGetValue(typeof(T), out db);
            }
            return (T)db;
        }

        /// <summary>Makes db the database of type T; null removes it.</summary>
        public void SetDb<T>(T db) where T : RakshaDatabase
        {
            lock (databases)
            {
                if (db == null)
                {
                    databases.Remove(typeof(T));
                }
                else
                {
                    databases[typeof(T)] = db;
                }
            }
        }
    }
}
