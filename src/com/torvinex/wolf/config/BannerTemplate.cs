/*
 * Extends EntityTemplate with banner-specific squad settings and resolves its troop, effect,
 * formation and asset ids through GameConfig on first use. Its serialized form nests the
 * EntityTemplate fields as a sub-object under key 4. The _wbase flag is set while that sub-object
 * is read or written, so the overridden ReadKey and Write hand control to the base class for that
 * span and handle the banner's own keys otherwise.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;
    using UnityEngine;

    public class BannerTemplate : EntityTemplate
    {
        /// <summary>
        /// Written under key 1 without an emptiness check, ahead of the nested base block.
        /// </summary>
        public string id = string.Empty;
        /// <summary>
        /// 5 is both the initializer and the value Write omits under key 5.
        /// </summary>
        [DefaultValue(5)]
        public int numTroopSlots = 5;
        [DefaultValue("")]
        public string defaultTroop_id = string.Empty;
        private TroopTemplate _defaultTroop;
        public string[] spawnEffects_id = new string[0];
        private EffectTemplate[] _spawnEffects;
        [DefaultValue("")]
        public string formation_id = string.Empty;
        private Formation _formation;
        /// <summary>
        /// Initialized to Solo to match its DefaultValue. Write compares against Solo rather than
        /// zero, so the omitted member and the member a reader keeps are the same; selfPositionMode
        /// does the same with Average.
        /// </summary>
        [DefaultValue(SquadPathfinderMode.Solo)]
        public SquadPathfinderMode pathFindingStrategy = SquadPathfinderMode.Solo;
        [DefaultValue(SquadPositionMode.Average)]
        public SquadPositionMode selfPositionMode = SquadPositionMode.Average;
        [DefaultValue("")]
        public string colour = string.Empty;
        [DefaultValue("")]
        public string uiImage_id = string.Empty;
        private UnityAsset _uiImage;
        [DefaultValue("")]
        public string deployFx_id = string.Empty;
        private UnityAsset _deployFx;
        [DefaultValue("")]
        public string troopSpawnFx_id = string.Empty;
        private UnityAsset _troopSpawnFx;
        [DefaultValue(0f)]
        public float squadPower;
        [DefaultValue(0)]
        public int spawnSequence;
        /// <summary>
        /// True only while the nested key 4 block is being read or written, when it makes ReadKey
        /// and Write delegate to EntityTemplate. It is set and cleared around a single nested call,
        /// so it is false again before the banner's remaining keys are handled.
        /// </summary>
        private bool _wbase;

        public BannerTemplate()
        {
        }

        public BannerTemplate(RakshaRoot root) : base(root)
        {
        }

        [JsonIgnore]
        public TroopTemplate defaultTroop
        {
            get
            {
                if ((this._defaultTroop == null) && !string.IsNullOrEmpty(this.defaultTroop_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._defaultTroop = config.GetTroopById(this.defaultTroop_id);
                    }
                }
                return this._defaultTroop;
            }
        }

        /// <summary>
        /// Has no emptiness check, like the other list lookups: it calls GetEffectsList whenever
        /// the cache is null and GameConfig is reachable.
        /// </summary>
        [JsonIgnore]
        public EffectTemplate[] spawnEffects
        {
            get
            {
                if (this._spawnEffects == null)
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._spawnEffects = config.GetEffectsList(this.spawnEffects_id);
                    }
                }
                return this._spawnEffects;
            }
        }

        [JsonIgnore]
        public Formation formation
        {
            get
            {
                if ((this._formation == null) && !string.IsNullOrEmpty(this.formation_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._formation = config.GetFormationById(this.formation_id);
                    }
                }
                return this._formation;
            }
        }

        [JsonIgnore]
        public UnityAsset uiImage
        {
            get
            {
                if ((this._uiImage == null) && !string.IsNullOrEmpty(this.uiImage_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._uiImage = config.GetUnityAssetById(this.uiImage_id);
                    }
                }
                return this._uiImage;
            }
        }

        [JsonIgnore]
        public UnityAsset deployFx
        {
            get
            {
                if ((this._deployFx == null) && !string.IsNullOrEmpty(this.deployFx_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._deployFx = config.GetUnityAssetById(this.deployFx_id);
                    }
                }
                return this._deployFx;
            }
        }

        [JsonIgnore]
        public UnityAsset troopSpawnFx
        {
            get
            {
                if ((this._troopSpawnFx == null) && !string.IsNullOrEmpty(this.troopSpawnFx_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._troopSpawnFx = config.GetUnityAssetById(this.troopSpawnFx_id);
                    }
                }
                return this._troopSpawnFx;
            }
        }

        /// <summary>
        /// Works in two modes selected by _wbase. In nested mode every key, whatever its number,
        /// belongs to EntityTemplate and goes to base.ReadKey; otherwise keys are banner fields.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (this._wbase)
            {
                base.ReadKey(_key, _input);
            }
            else
            {
                switch (_key)
                {
                    case 1:
                        this.id = _input.ReadString();
                        return;

                    // Key 4 opens the base-class block: ReadObject(this) reads it into this same
                    // instance, and with _wbase true each key inside goes to base.ReadKey.
                    // Clearing the flag afterwards returns later keys such as 5 and 6 to the
                    // banner cases; if it stayed set, they would be handed to EntityTemplate.
                    case 4:
                        this._wbase = true;
                        _input.ReadObject(this);
                        this._wbase = false;
                        return;

                    case 5:
                        this.numTroopSlots = _input.ReadIntZ();
                        return;

                    case 6:
                        this.defaultTroop_id = _input.ReadString();
                        return;

                    case 10:
                        this.spawnEffects_id = _input.ReadStrings();
                        return;

                    case 11:
                        this.formation_id = _input.ReadString();
                        return;

                    case 12:
                        this.pathFindingStrategy = (SquadPathfinderMode) ((int) _input.ReadUint());
                        return;

                    case 13:
                        this.selfPositionMode = (SquadPositionMode) ((int) _input.ReadUint());
                        return;

                    case 15:
                        this.colour = _input.ReadString();
                        return;

                    case 0x10:
                        this.uiImage_id = _input.ReadString();
                        return;

                    case 0x11:
                        this.deployFx_id = _input.ReadString();
                        return;

                    case 0x12:
                        this.troopSpawnFx_id = _input.ReadString();
                        return;

                    case 0x13:
                        this.squadPower = _input.ReadFloat();
                        return;

                    case 20:
                        this.spawnSequence = _input.ReadIntZ();
                        return;
                }
                _input.Skip();
            }
        }

        /// <summary>
        /// Mirrors ReadKey. With _wbase set it writes only the EntityTemplate fields; otherwise it
        /// writes id first, then the nested base block under key 4, then the remaining banner
        /// fields from key 5 up.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (this._wbase)
            {
                base.Write(_output);
            }
            else
            {
                _output.Write(1, this.id);
                // With _wbase set, any call to this Write made while key 4 is being written goes
                // to base.Write. Resetting the flag before continuing keeps the banner fields out
                // of the nested block.
                this._wbase = true;
                _output.Write(4, this);
                this._wbase = false;
                if (this.numTroopSlots != 5)
                {
                    _output.WriteZ(5, this.numTroopSlots);
                }
                if (!string.IsNullOrEmpty(this.defaultTroop_id))
                {
                    _output.Write(6, this.defaultTroop_id);
                }
                _output.Write(10, this.spawnEffects_id);
                if (!string.IsNullOrEmpty(this.formation_id))
                {
                    _output.Write(11, this.formation_id);
                }
                // Enum fields are compared with their initial members rather than zero. For
                // example, pathFindingStrategy Solo writes nothing, and any other member is
                // written as its uint value under key 12.
                if (this.pathFindingStrategy != SquadPathfinderMode.Solo)
                {
                    _output.Write(12, (uint) this.pathFindingStrategy);
                }
                if (this.selfPositionMode != SquadPositionMode.Average)
                {
                    _output.Write(13, (uint) this.selfPositionMode);
                }
                if (!string.IsNullOrEmpty(this.colour))
                {
                    _output.Write(15, this.colour);
                }
                if (!string.IsNullOrEmpty(this.uiImage_id))
                {
                    _output.Write(0x10, this.uiImage_id);
                }
                if (!string.IsNullOrEmpty(this.deployFx_id))
                {
                    _output.Write(0x11, this.deployFx_id);
                }
                if (!string.IsNullOrEmpty(this.troopSpawnFx_id))
                {
                    _output.Write(0x12, this.troopSpawnFx_id);
                }
                // Only a squadPower of exactly 0 is omitted; any nonzero float, however small, is
                // written under key 0x13.
                if (this.squadPower != 0f)
                {
                    _output.Write(0x13, this.squadPower);
                }
                if (this.spawnSequence != 0)
                {
                    _output.WriteZ(20, this.spawnSequence);
                }
            }
        }
    }
}
