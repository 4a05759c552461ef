/*
 * A perk that changes troops. On top of PerkTemplate's id and requirement it carries a modifier
 * type, an integer value and id strings for a troop, a banner and an upgrade path, each resolved
 * lazily through GameConfig and cached. Its own fields live in a nested block under outer key 5,
 * the same key PerkTemplate.ReadAndCreate uses to pick this type. The _wbase flag switches ReadKey
 * and Write between the outer level, which has the base keys 1 and 2 plus the marker, and the
 * inner level, which has this class's keys 1 to 5.
 */
namespace com.torvinex.wolf.config {
    using JsonFx.Json;
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class TroopModifierPerk : PerkTemplate {
        /// <summary>
        /// True only while the nested block is being read or written. The same key numbers mean
        /// different fields depending on this flag, so it must be set and cleared around each
        /// nested call.
        /// </summary>
        bool _wbase;

        [System.ComponentModel.DefaultValueAttribute(PerkModifierType.Unassigned)]
        public PerkModifierType perkType;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string troopType_id = string.Empty;
        private TroopTemplate _troopType;
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int value;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string banner_id = string.Empty;
        private BannerTemplate _banner;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string upgradePath_id = string.Empty;
        private UpgradePath _upgradePath;

        public TroopModifierPerk() {
        }

        public TroopModifierPerk(RakshaRoot root) : base(root) {
        }

        [JsonIgnore]
        public TroopTemplate troopType {
            // Each of the three getters resolves its own id on first use. A null result or a
            // missing GameConfig is retried on the next access, while a found object stays cached.
            get {
                if (((_troopType == null) && !string.IsNullOrEmpty(this.troopType_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _troopType = config.GetTroopById(this.troopType_id);
                    }
                }
                return _troopType;
            }
        }

        [JsonIgnore]
        public BannerTemplate banner {
            // Same lazy pattern as troopType, keyed by banner_id through GetBannerById.
            get {
                if (((_banner == null) && !string.IsNullOrEmpty(this.banner_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _banner = config.GetBannerById(this.banner_id);
                    }
                }
                return _banner;
            }
        }

        [JsonIgnore]
        public UpgradePath upgradePath {
            // Same pattern through GetUpgradePathById. Inner key 5 carries upgradePath_id and is
            // unrelated to outer key 5, which marks the nested block.
            get {
                if (((_upgradePath == null) && !string.IsNullOrEmpty(this.upgradePath_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _upgradePath = config.GetUpgradePathById(this.upgradePath_id);
                    }
                }
                return _upgradePath;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            // Inner level, where keys follow this class's own numbering, so key 1 is perkType
            // rather than the base id.
            if (_wbase) {
                switch (_key) {
                    case 1:
                        this.perkType = ((PerkModifierType) (int) _input.ReadUint());
                        break;
                    case 2:
                        this.troopType_id = _input.ReadString();
                        break;
                    case 3:
                        this.value = _input.ReadIntZ();
                        break;
                    case 4:
                        this.banner_id = _input.ReadString();
                        break;
                    case 5:
                        this.upgradePath_id = _input.ReadString();
                        break;
                    default:
                        // Inner keys not listed above fall through to PerkTemplate.ReadKey.
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            // Outer level: only key 5 is handled here, and every other key, such as the base id
            // and requirement_id, goes to PerkTemplate.
            switch (_key) {
                case 5:
                    // The flag is set before ReadObject so that nested fields arriving through
                    // ReadKey take the inner switch. Clearing it afterwards restores outer
                    // handling for any later keys.
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Outer write: the base keys go first, then this object again under key 5 with the
            // flag set, so that pass emits only the inner fields.
            if (!_wbase) {
                base.Write(_output);
                _wbase = true;
                _output.Write(5, this);
                _wbase = false;
                return;
            }
            // Inner fields are skipped at their defaults: perkType 0, empty ids and value 0. For
            // example, value -3 still goes out under inner key 3.
            if ((this.perkType != 0)) {
                _output.Write(1, ((uint) (int) this.perkType));
            }
            if (!string.IsNullOrEmpty(this.troopType_id)) {
                _output.Write(2, this.troopType_id);
            }
            if ((this.value != 0)) {
                // WriteZ pairs with ReadIntZ in the inner case 3 of ReadKey.
                _output.WriteZ(3, this.value);
            }
            if (!string.IsNullOrEmpty(this.banner_id)) {
                _output.Write(4, this.banner_id);
            }
            if (!string.IsNullOrEmpty(this.upgradePath_id)) {
                _output.Write(5, this.upgradePath_id);
            }
        }
    }
}
