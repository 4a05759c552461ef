using System;
using UnityEngine;
using raksha.Config;

namespace raksha
{
    /// <summary>
    /// Holds one config database of type T: the current data (from the cache under
    /// Application.persistentDataPath, else the baked copy the game ships as the TextAsset Resources/Name,
    /// raksha bytes or JSON),
    /// registered in Root so records can resolve ids through it.
    /// </summary>
    public abstract class ConfigHandle<T> where T : RakshaDatabase, new()
    {
        protected T _data;
        private T baked;
        private bool bakedRead;
        private bool loaded;

        public RakshaRoot Root { get; private set; }

        /// <summary>Raised after Set replaces the data.</summary>
        public event Action ConfigChanged;

        protected ConfigHandle(RakshaRoot root)
        {
            Root = root;
        }

        /// <summary>File and resource name of this config, e.g. "gameconfig".</summary>
        public abstract string Name { get; }

        /// <summary>The current config: loaded on first use from the cache, or else from the baked copy.</summary>
        public T Data
        {
            get
            {
                if (_data == null && !loaded)
                {
                    loaded = true;
                    var data = LoadCache() ?? BakedConfig;
                    if (data != null)
                    {
                        Set(data);
                    }
                }
                return _data;
            }
        }

        public bool HasData
        {
            get { return _data != null; }
        }

        /// <summary>The copy built into the game, read once found; null while the game ships none.</summary>
        public T BakedConfig
        {
            get
            {
                if (!bakedRead)
                {
                    var asset = Resources.Load<TextAsset>(Name);
                    if (asset != null && asset.bytes != null && asset.bytes.Length > 0)
                    {
                        bakedRead = true;
                        try
                        {
                            baked = ReadBaked(asset);
                        }
                        catch (Exception e)
                        {
                            Logger.ErrorCh(LogChannels.Config, "Baked " + Name + " is unreadable: " + e.Message);
                        }
                    }
                }
                return baked;
            }
        }

        /// <summary>Reads the baked copy: raksha bytes, or JSON (text starting with '{') passed through raksha once so every record gets its Root.</summary>
        private T ReadBaked(TextAsset asset)
        {
            // No raksha record starts with '{' (field 15, wire type 3 is never written).
            var text = asset.text;
            if (text.StartsWith("{"))
            {
                return ProtoInput.FromBytes<T>(JsonFx.Json.JsonReader.Deserialize<T>(text).ToBytes(), Root);
            }
            return ProtoInput.FromBytes<T>(asset.bytes, Root);
        }

        /// <summary>True when the cached copy must not be used (e.g. after an app update).</summary>
        protected virtual bool IsCacheExpired()
        {
            return false;
        }

        /// <summary>Makes config the current data and the root's database of type T; null clears both.</summary>
        public virtual void Set(T config)
        {
            loaded = true;
            if (config != null)
            {
                config.Root = Root;
            }
            _data = config;
            Root.SetDb<T>(config);
            if (ConfigChanged != null)
            {
                ConfigChanged();
            }
        }

        public void SetAndSave(T config)
        {
            Set(config);
            if (config != null)
            {
                SaveCache(config.ToBytes());
            }
        }

        public void SetAndSave(byte[] bytes)
        {
            var config = ProtoInput.FromBytes<T>(bytes, Root);
            Set(config);
            SaveCache(bytes);
        }

        /// <summary>Uses config if given, else the bytes; false if neither could be applied.</summary>
        public bool TrySetAndSaveEither(T config, byte[] bytes)
        {
            try
            {
                if (config != null)
                {
                    SetAndSave(config);
                    return true;
                }
                if (bytes != null && bytes.Length > 0)
                {
                    SetAndSave(bytes);
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.ErrorCh(LogChannels.Config, "Could not apply " + Name + ": " + e.Message);
            }
            return false;
        }

        private T LoadCache()
        {
            if (!ConfigCache.Exists(Name))
            {
                return null;
            }
            if (IsCacheExpired())
            {
                Logger.InfoCh(LogChannels.Config, "Cached " + Name + " expired");
                ConfigCache.Delete(Name);
                return null;
            }
            try
            {
                return ProtoInput.FromBytes<T>(ConfigCache.Read(Name), Root);
            }
            catch (Exception e)
            {
                Logger.WarnCh(LogChannels.Config, "Cached " + Name + " is unreadable: " + e.Message);
                return null;
            }
        }

        private void SaveCache(byte[] bytes)
        {
            try
            {
                ConfigCache.Write(Name, bytes);
            }
            catch (Exception e)
            {
                Logger.WarnCh(LogChannels.Config, "Could not cache " + Name + ": " + e.Message);
            }
        }
    }
}
