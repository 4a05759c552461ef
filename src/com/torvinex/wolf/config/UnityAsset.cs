/*
 * Describes one loadable asset by its id, a path, the id of the bundle that owns it and a cache
 * version, and looks the bundle up only when asked. ReadKey and Write map these four fields to
 * keys 1 to 4. The bundle property resolves bundle_id through GameConfig and caches the first
 * non-null result.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class UnityAsset : RakshaItem
    {
        private UnityAssetBundle _bundle;
        [DefaultValue(0)]
        public int cacheVersion;
        [DefaultValue("")]
        public string id;
        /// <summary>
        /// Both constructors default this to "extra", so an asset whose data has no key 3 points at
        /// that bundle. An empty bundle_id is not written and so reads back as "extra", not empty.
        /// </summary>
        [DefaultValue("extra")]
        public string bundle_id;
        [DefaultValue("")]
        public string path;

        public UnityAsset()
        {
            this.id = string.Empty;
            this.path = string.Empty;
            this.bundle_id = "extra";
        }

        public UnityAsset(RakshaRoot root) : base(root)
        {
            this.id = string.Empty;
            this.path = string.Empty;
            this.bundle_id = "extra";
        }

        [JsonIgnore]
        public UnityAssetBundle bundle
        {
            get
            {
                // Because bundle_id starts non-empty, this lookup runs even for a default-built
                // asset. It resolves to the "extra" bundle if GameConfig has one.
                if ((this._bundle == null) && !string.IsNullOrEmpty(this.bundle_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._bundle = db.GetUnityAssetBundleById(this.bundle_id);
                    }
                }
                return this._bundle;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    break;

                case 2:
                    this.path = _input.ReadString();
                    break;

                case 3:
                    this.bundle_id = _input.ReadString();
                    break;

                case 4:
                    // cacheVersion is read with ReadIntZ and written with WriteZ, and the two must
                    // stay paired. A zero is not written and reads back as 0.
                    this.cacheVersion = _input.ReadIntZ();
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.id))
            {
                _output.Write(1, this.id);
            }
            if (!string.IsNullOrEmpty(this.path))
            {
                _output.Write(2, this.path);
            }
            if (!string.IsNullOrEmpty(this.bundle_id))
            {
                _output.Write(3, this.bundle_id);
            }
            if (this.cacheVersion != 0)
            {
                _output.WriteZ(4, this.cacheVersion);
            }
        }
    }
}
