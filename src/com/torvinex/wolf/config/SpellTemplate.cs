/*
 * Defines a spell: id, mana cost, display texts, tags, per-level data, and display damages and
 * durations. It also holds references resolved lazily from GameConfig: an ability list, a UI
 * image, a precast effect and a SpellCurve. Each reference keeps its id in a serialized field and
 * caches the looked-up object in a protected field on the first successful access. ReadKey and
 * Write pair each field with a numeric key; the keys are not contiguous, and any key without a
 * case in ReadKey is skipped on read.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SpellTemplate : RakshaItem
    {
        [DefaultValue(0)]
        public int mana = 0;

        /// <summary>
        /// Has no DefaultValue and is written by Write on every call, even when empty.
        /// </summary>
        public string id = string.Empty;

        protected AbilityTemplate[] _abilities;
        [JsonIgnore]
        public AbilityTemplate[] abilities {
            get {
                // Checks only the cache, not abilities_id, so the lookup runs even with an empty
                // array. A null result leaves the cache null for the next access.
                if (_abilities == null) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _abilities = cfg.GetAbilitiesList(abilities_id);
                    }
                }
                return _abilities;
            }
        }
        public string[] abilities_id = new string[]{};
        /// <summary>
        /// Only true is written, under key 16, which comes after key 15 in Write rather than in
        /// field order.
        /// </summary>
        [DefaultValue(false)]
        public bool pickOneRandomAbility = false;
        [DefaultValue("")]
        public string name = string.Empty;
        protected UnityAsset _uiImage;
        [DefaultValue("")]
        public string uiImage_id = string.Empty;
        [JsonIgnore]
        public UnityAsset uiImage {
            get {
                if ((_uiImage == null) && (!string.IsNullOrEmpty(uiImage_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _uiImage = cfg.GetUnityAssetById(uiImage_id);
                    }
                }
                return _uiImage;
            }
        }

        /// <summary>
        /// Nested SpellLevel objects, read through ReadObjects under key 6.
        /// </summary>
        public SpellLevel[] levels = new SpellLevel[]{};
        public string[] tags = new string[]{};
        [DefaultValue("")]
        public string flavourText = string.Empty;
        [DefaultValue("")]
        public string detailText = string.Empty;
        public DamageInfo[] displayDamages = new DamageInfo[]{};
        /// <summary>
        /// Written on every call under key 12 and read back as a float array.
        /// </summary>
        public float[] displayDurations = new float[]{};
        protected UnityAsset _precastEffect;
        [DefaultValue("")]
        public string precastEffect_id = string.Empty;
        [JsonIgnore]
        public UnityAsset precastEffect {
            get {
                if ((_precastEffect == null) && (!string.IsNullOrEmpty(precastEffect_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _precastEffect = cfg.GetUnityAssetById(precastEffect_id);
                    }
                }
                return _precastEffect;
            }
        }

        protected SpellCurve _spellCurve;
        [DefaultValue("")]
        public string spellCurve_id = string.Empty;
        [JsonIgnore]
        public SpellCurve spellCurve
        {
            get {
                if ((_spellCurve == null) && (!string.IsNullOrEmpty(spellCurve_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _spellCurve = cfg.GetSpellCurveById(spellCurve_id);
                    }
                }
                return _spellCurve;
            }
        }

        public SpellTemplate() {
        }

        public SpellTemplate(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                // mana is read with ReadIntZ and written with WriteZ; the read and write methods
                // for this key must stay paired.
                mana = _input.ReadIntZ();
                break;
            case 3:
                abilities_id = _input.ReadStrings();
                break;
            case 4:
                name = _input.ReadString();
                break;
            case 5:
                uiImage_id = _input.ReadString();
                break;
            case 6:
                levels = (SpellLevel[]) _input.ReadObjects(typeof(SpellLevel));
                break;
            case 7:
                tags = _input.ReadStrings();
                break;
            case 8:
                flavourText = _input.ReadString();
                break;
            case 9:
                detailText = _input.ReadString();
                break;
            case 11:
                displayDamages = (DamageInfo[]) _input.ReadObjects(typeof(DamageInfo));
                break;
            case 12:
                displayDurations = _input.ReadFloats();
                break;
            case 15:
                precastEffect_id = _input.ReadString();
                break;
            case 16:
                pickOneRandomAbility = _input.ReadBool();
                break;
            case 17:
                spellCurve_id = _input.ReadString();
                break;
            // Keys without a case, such as 10, 13 or 14, are skipped so the remaining fields still
            // load.
            default:
                _input.Skip();
                break;
            }
        }
        
        /// <summary>
        /// Keys 1, 3, 7 and 12 (id, abilities_id, tags and displayDurations) are written on every
        /// call; other fields are written only when non-default. Example: a spell with id set, mana
        /// 3 and nothing else writes key 1, key 2 with 3, and keys 3, 7 and 12 with the empty
        /// arrays.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            if (mana != 0)
            {
                _output.WriteZ(2, mana);
            }
            _output.Write(3, abilities_id);
            if (name != string.Empty)
            {
                _output.Write(4, name);
            }
            if (!string.IsNullOrEmpty(uiImage_id)) {
                _output.Write(5, uiImage_id);
            }
            if (levels != null) {
                _output.Write(6, levels);
            }
            _output.Write(7, tags);
            if (flavourText != string.Empty)
            {
                _output.Write(8, flavourText);
            }
            if (detailText != string.Empty)
            {
                _output.Write(9, detailText);
            }
            if (displayDamages != null) {
                _output.Write(11, displayDamages);
            }
            _output.Write(12, displayDurations);
            if (!string.IsNullOrEmpty(precastEffect_id)) {
                _output.Write(15, precastEffect_id);
            }
            if (pickOneRandomAbility) {
                _output.Write(16, pickOneRandomAbility);
            }
            if (!string.IsNullOrEmpty(spellCurve_id)) {
                _output.Write(17, spellCurve_id);
            }
        }
    }
}
