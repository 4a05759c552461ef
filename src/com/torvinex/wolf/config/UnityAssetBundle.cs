/*
 * Describes one asset bundle: its id, boolean flags, a download priority, an optional requirement
 * id and an optional parent bundle id. ReadKey and Write map these fields to keys 1, 2 and 4 to 8.
 * Two JsonIgnore properties turn forcedPostLoginRequirement_id into a RequirementTemplate and
 * parent_id into another UnityAssetBundle through GameConfig. Each caches its result once a lookup
 * returns non-null.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class UnityAssetBundle : RakshaItem
    {
        /// <summary>
        /// core, coreAndroid and canUnload are each written only when true, so false is shown by
        /// leaving the key out.
        /// </summary>
        [DefaultValue(false)]
        public bool core;
        /// <summary>
        /// Read with ReadIntZ and written with WriteZ under key 4. A zero is not written and reads
        /// back as 0.
        /// </summary>
        [DefaultValue(0)]
        public int autoDownloadPriority;
        private RequirementTemplate _forcedPostLoginRequirement;
        /// <summary>
        /// Cache for parent. Following parent step by step walks up a chain of bundles, each level
        /// doing its own lookup and caching on its own object.
        /// </summary>
        private UnityAssetBundle _parent;
        [DefaultValue(false)]
        public bool coreAndroid;
        [DefaultValue(false)]
        public bool canUnload;
        [DefaultValue("")]
        public string id;
        [DefaultValue("")]
        public string forcedPostLoginRequirement_id;
        [DefaultValue("")]
        public string parent_id;

        public UnityAssetBundle()
        {
            this.id = string.Empty;
            this.forcedPostLoginRequirement_id = string.Empty;
            this.parent_id = string.Empty;
        }

        public UnityAssetBundle(RakshaRoot root) : base(root)
        {
            this.id = string.Empty;
            this.forcedPostLoginRequirement_id = string.Empty;
            this.parent_id = string.Empty;
        }

        [JsonIgnore]
        public RequirementTemplate forcedPostLoginRequirement
        {
            get
            {
                // An empty requirement id gives null without any GameConfig call. A failed lookup
                // leaves the cache null so it can be retried.
                if ((this._forcedPostLoginRequirement == null) && !string.IsNullOrEmpty(this.forcedPostLoginRequirement_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._forcedPostLoginRequirement = db.GetRequirementById(this.forcedPostLoginRequirement_id);
                    }
                }
                return this._forcedPostLoginRequirement;
            }
        }

        [JsonIgnore]
        public UnityAssetBundle parent
        {
            get
            {
                if ((this._parent == null) && !string.IsNullOrEmpty(this.parent_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        this._parent = db.GetUnityAssetBundleById(this.parent_id);
                    }
                }
                return this._parent;
            }
        }

        /// <summary>
        /// No case handles key 3, so a key 3 in the input is skipped like any unknown key.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    break;

                case 2:
                    this.core = _input.ReadBool();
                    break;

                case 4:
                    this.autoDownloadPriority = _input.ReadIntZ();
                    break;

                case 5:
                    this.forcedPostLoginRequirement_id = _input.ReadString();
                    break;

                case 6:
                    // Only the id is stored here; the parent bundle itself is found later by the
                    // parent property.
                    this.parent_id = _input.ReadString();
                    break;

                case 7:
                    this.coreAndroid = _input.ReadBool();
                    break;

                case 8:
                    this.canUnload = _input.ReadBool();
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
            if (this.core)
            {
                _output.Write(2, this.core);
            }
            // Negative priorities are written too, since only exactly 0 is left out.
            if (this.autoDownloadPriority != 0)
            {
                _output.WriteZ(4, this.autoDownloadPriority);
            }
            if (!string.IsNullOrEmpty(this.forcedPostLoginRequirement_id))
            {
                _output.Write(5, this.forcedPostLoginRequirement_id);
            }
            if (!string.IsNullOrEmpty(this.parent_id))
            {
                _output.Write(6, this.parent_id);
            }
            if (this.coreAndroid)
            {
                _output.Write(7, this.coreAndroid);
            }
            if (this.canUnload)
            {
                _output.Write(8, this.canUnload);
            }
        }
    }
}
