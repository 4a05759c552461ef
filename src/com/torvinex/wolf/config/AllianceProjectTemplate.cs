/*
 * Holds the configuration of one alliance project and converts it to and from a keyed binary
 * stream. Reference fields are stored as id strings, and each matching property resolves its id
 * through the GameConfig returned by GetDb on first use, then caches the result in a private
 * field. ReadKey is called once per incoming key and assigns the matching field. Write emits the
 * same keys but leaves out any value equal to its declared default, so a field whose key is absent
 * keeps its initializer when read back.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;
    using UnityEngine;

    public class AllianceProjectTemplate : RakshaItem
    {
        /// <summary>
        /// Each DefaultValue in this class matches the value Write treats as default and omits.
        /// Changing an initializer therefore means changing the attribute and the check in Write
        /// together.
        /// </summary>
        [DefaultValue("")]
        public string id = string.Empty;
        [DefaultValue("")]
        public string name = string.Empty;
        [DefaultValue(0)]
        public int level;
        [DefaultValue("")]
        public string upgradePath_id = string.Empty;
        /// <summary>
        /// _upgradePath and the other underscore-prefixed reference fields are caches filled only
        /// by the properties below; neither ReadKey nor Write touches them.
        /// </summary>
        private UpgradePath _upgradePath;
        /// <summary>
        /// Empty array by default; the perks property resolves the whole list in a single
        /// GetPerksList call.
        /// </summary>
        public string[] perks_id = new string[0];
        private PerkTemplate[] _perks;
        [DefaultValue("")]
        public string requirement_id = string.Empty;
        private RequirementTemplate _requirement;
        /// <summary>
        /// Unlike the id-backed references, resourceRequired and mapNode are held as objects and
        /// written inline as nested objects under keys 7 and 9.
        /// </summary>
        [DefaultValue((string) null)]
        public Resource resourceRequired;
        [DefaultValue("")]
        public string uiImage_id = string.Empty;
        private ScalingSprite _uiImage;
        [DefaultValue((string) null)]
        public MapNode mapNode;
        [DefaultValue("")]
        public string description = string.Empty;
        [DefaultValue(20)]
        public int donationChunks = 20;
        /// <summary>
        /// 0x8ca0 is 36000 seconds. Write omits exactly this value under key 12, so a 36000-second
        /// cooldown round-trips with no key, while 3600 is written explicitly.
        /// </summary>
        [DefaultValue(0x8ca0)]
        public int cooldownSeconds = 0x8ca0;
        public RewardsPerResource[] donationRewards = new RewardsPerResource[0];
        [DefaultValue("")]
        public string prefab_id = string.Empty;
        private UnityAsset _prefab;
        [DefaultValue("")]
        public string upgradingPrefab_id = string.Empty;
        private UnityAsset _upgradingPrefab;
        [DefaultValue("")]
        public string zeroProgressPrefab_id = string.Empty;
        private UnityAsset _zeroProgressPrefab;
        [DefaultValue(1)]
        public uint famePoints = 1;
        [DefaultValue(false)]
        public bool mainProject;
        [DefaultValue(false)]
        public bool temporary;
        [DefaultValue("")]
        public string temporaryAlertDialog_id = string.Empty;
        private UnityAsset _temporaryAlertDialog;
        [DefaultValue(false)]
        public bool relicProject;
        public StringKeyStringValuePair[] extensions = new StringKeyStringValuePair[0];

        public AllianceProjectTemplate()
        {
        }

        public AllianceProjectTemplate(RakshaRoot root) : base(root)
        {
        }

        /// <summary>
        /// Resolves requirement_id on first access: when the cache is empty and the id is
        /// non-empty, it asks GameConfig for the matching requirement. If GetDb yields no config or
        /// the lookup yields null, nothing is cached and the next access tries again. With an empty
        /// id and an empty cache it returns null without a lookup.
        /// </summary>
        [JsonIgnore]
        public RequirementTemplate requirement
        {
            get
            {
                if ((this._requirement == null) && !string.IsNullOrEmpty(this.requirement_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._requirement = config.GetRequirementById(this.requirement_id);
                    }
                }
                return this._requirement;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as requirement but resolves through GetUnityAssetById. The
        /// prefab, upgradingPrefab and zeroProgressPrefab properties below use that same lookup for
        /// their own ids.
        /// </summary>
        [JsonIgnore]
        public UnityAsset temporaryAlertDialog
        {
            get
            {
                if ((this._temporaryAlertDialog == null) && !string.IsNullOrEmpty(this.temporaryAlertDialog_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._temporaryAlertDialog = config.GetUnityAssetById(this.temporaryAlertDialog_id);
                    }
                }
                return this._temporaryAlertDialog;
            }
        }

        /// <summary>
        /// Unlike the single-id properties, this one has no emptiness check. Whenever the cache is
        /// null and a config exists, it calls GetPerksList even for an empty perks_id, and a
        /// non-null result is then cached.
        /// </summary>
        [JsonIgnore]
        public PerkTemplate[] perks
        {
            get
            {
                if (this._perks == null)
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._perks = config.GetPerksList(this.perks_id);
                    }
                }
                return this._perks;
            }
        }

        [JsonIgnore]
        public UnityAsset zeroProgressPrefab
        {
            get
            {
                if ((this._zeroProgressPrefab == null) && !string.IsNullOrEmpty(this.zeroProgressPrefab_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._zeroProgressPrefab = config.GetUnityAssetById(this.zeroProgressPrefab_id);
                    }
                }
                return this._zeroProgressPrefab;
            }
        }

        [JsonIgnore]
        public UnityAsset upgradingPrefab
        {
            get
            {
                if ((this._upgradingPrefab == null) && !string.IsNullOrEmpty(this.upgradingPrefab_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._upgradingPrefab = config.GetUnityAssetById(this.upgradingPrefab_id);
                    }
                }
                return this._upgradingPrefab;
            }
        }

        [JsonIgnore]
        public UpgradePath upgradePath
        {
            get
            {
                if ((this._upgradePath == null) && !string.IsNullOrEmpty(this.upgradePath_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._upgradePath = config.GetUpgradePathById(this.upgradePath_id);
                    }
                }
                return this._upgradePath;
            }
        }

        /// <summary>
        /// Resolved through GetScalingSpriteById rather than the UnityAsset lookup used by the
        /// prefab properties.
        /// </summary>
        [JsonIgnore]
        public ScalingSprite uiImage
        {
            get
            {
                if ((this._uiImage == null) && !string.IsNullOrEmpty(this.uiImage_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._uiImage = config.GetScalingSpriteById(this.uiImage_id);
                    }
                }
                return this._uiImage;
            }
        }

        [JsonIgnore]
        public UnityAsset prefab
        {
            get
            {
                if ((this._prefab == null) && !string.IsNullOrEmpty(this.prefab_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._prefab = config.GetUnityAssetById(this.prefab_id);
                    }
                }
                return this._prefab;
            }
        }

        /// <summary>
        /// Each case reads one value with the reader that matches how Write emitted it and then
        /// returns. Values written with WriteZ are read with ReadIntZ, and famePoints pairs Write
        /// with ReadUint. Keys with no case are passed to Skip instead of being assigned.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    return;

                case 2:
                    this.name = _input.ReadString();
                    return;

                case 3:
                    this.level = _input.ReadIntZ();
                    return;

                case 4:
                    this.upgradePath_id = _input.ReadString();
                    return;

                case 5:
                    // Assigns a new array rather than appending, so a later key 5 in the same
                    // stream replaces the earlier list.
                    this.perks_id = _input.ReadStrings();
                    return;

                case 6:
                    this.requirement_id = _input.ReadString();
                    return;

                case 7:
                    // ReadObject is given the target type and its result is cast to that same
                    // type; key 9 follows the same pattern for MapNode.
                    this.resourceRequired = (Resource) _input.ReadObject(typeof(Resource));
                    return;

                case 8:
                    this.uiImage_id = _input.ReadString();
                    return;

                case 9:
                    this.mapNode = (MapNode) _input.ReadObject(typeof(MapNode));
                    return;

                case 10:
                    this.description = _input.ReadString();
                    return;

                case 11:
                    this.donationChunks = _input.ReadIntZ();
                    return;

                case 12:
                    this.cooldownSeconds = _input.ReadIntZ();
                    return;

                case 13:
                    this.donationRewards = (RewardsPerResource[]) _input.ReadObjects(typeof(RewardsPerResource));
                    return;

                case 14:
                    this.prefab_id = _input.ReadString();
                    return;

                case 15:
                    this.upgradingPrefab_id = _input.ReadString();
                    return;

                // Keys 0x10 to 0x15 are 16 to 21 in decimal, with 20 written in decimal among
                // them. The keys therefore run from 1 to 21 without gaps and then jump to 100 for
                // extensions.
                case 0x10:
                    this.zeroProgressPrefab_id = _input.ReadString();
                    return;

                case 0x11:
                    this.famePoints = _input.ReadUint();
                    return;

                case 0x12:
                    this.mainProject = _input.ReadBool();
                    return;

                case 0x13:
                    this.temporary = _input.ReadBool();
                    return;

                case 20:
                    this.temporaryAlertDialog_id = _input.ReadString();
                    return;

                case 0x15:
                    this.relicProject = _input.ReadBool();
                    return;

                case 100:
                    this.extensions = (StringKeyStringValuePair[]) _input.ReadObjects(typeof(StringKeyStringValuePair));
                    return;
            }
            _input.Skip();
        }

        /// <summary>
        /// Emits the same keys as ReadKey in ascending order. Scalars and strings are skipped when
        /// they equal the field's default, so a reader that never sees a key keeps the initializer.
        /// For example, donationChunks 20 writes nothing and reads back as 20, while 25 is written
        /// under key 11.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.id))
            {
                _output.Write(1, this.id);
            }
            if (this.name != string.Empty)
            {
                _output.Write(2, this.name);
            }
            if (this.level != 0)
            {
                _output.WriteZ(3, this.level);
            }
            if (!string.IsNullOrEmpty(this.upgradePath_id))
            {
                _output.Write(4, this.upgradePath_id);
            }
            // Passed to Write without any default check, unlike the scalar and string fields
            // around it.
            _output.Write(5, this.perks_id);
            if (!string.IsNullOrEmpty(this.requirement_id))
            {
                _output.Write(6, this.requirement_id);
            }
            if (this.resourceRequired != null)
            {
                _output.Write(7, this.resourceRequired);
            }
            if (!string.IsNullOrEmpty(this.uiImage_id))
            {
                _output.Write(8, this.uiImage_id);
            }
            if (this.mapNode != null)
            {
                _output.Write(9, this.mapNode);
            }
            if (this.description != string.Empty)
            {
                _output.Write(10, this.description);
            }
            if (this.donationChunks != 20)
            {
                _output.WriteZ(11, this.donationChunks);
            }
            if (this.cooldownSeconds != 0x8ca0)
            {
                _output.WriteZ(12, this.cooldownSeconds);
            }
            // donationRewards and extensions are checked only for null, so an empty array is still
            // handed to Write.
            if (this.donationRewards != null)
            {
                _output.Write(13, this.donationRewards);
            }
            if (!string.IsNullOrEmpty(this.prefab_id))
            {
                _output.Write(14, this.prefab_id);
            }
            if (!string.IsNullOrEmpty(this.upgradingPrefab_id))
            {
                _output.Write(15, this.upgradingPrefab_id);
            }
            if (!string.IsNullOrEmpty(this.zeroProgressPrefab_id))
            {
                _output.Write(0x10, this.zeroProgressPrefab_id);
            }
            // famePoints defaults to 1, not 0, so a value of 0 is written explicitly and a value
            // of 1 is omitted.
            if (this.famePoints != 1)
            {
                _output.Write(0x11, this.famePoints);
            }
            if (this.mainProject)
            {
                _output.Write(0x12, this.mainProject);
            }
            if (this.temporary)
            {
                _output.Write(0x13, this.temporary);
            }
            if (!string.IsNullOrEmpty(this.temporaryAlertDialog_id))
            {
                _output.Write(20, this.temporaryAlertDialog_id);
            }
            if (this.relicProject)
            {
                _output.Write(0x15, this.relicProject);
            }
            if (this.extensions != null)
            {
                _output.Write(100, this.extensions);
            }
        }
    }
}
