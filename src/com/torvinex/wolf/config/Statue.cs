/*
 * Defines a statue: id, level, XP values, a description, flags, and references to an upgrade path,
 * images, a VFX prefab, an enhance material and a list of global building effects. Each reference
 * keeps its id in a serialized field, and a JsonIgnore property looks it up in the GameConfig from
 * GetDb on first access and caches a non-null result. ReadKey and Write use keys 1 to 12 in field
 * order. Write omits default values, except for id and the two string arrays.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class Statue : RakshaItem
    {
        /// <summary>
        /// Has no DefaultValue; Write emits key 1 on every call, whether or not the id is empty.
        /// </summary>
        public string id = string.Empty;
        /// <summary>
        /// A signed int written with WriteZ and read with ReadIntZ, like duplicateXp and upgradeXp;
        /// 0 is omitted.
        /// </summary>
        [DefaultValue(0)]
        public int level = 0;
        protected UpgradePath _upgradePath;
        [DefaultValue("")]
        public string upgradePath_id = string.Empty;
        [JsonIgnore]
        public UpgradePath upgradePath {
            get {
                // The lookup runs only when nothing is cached and upgradePath_id is set. A null
                // result from GetDb or from the lookup leaves the cache empty so the next access
                // retries. A cached object is kept even if the id is changed afterwards.
                if ((_upgradePath == null) && (!string.IsNullOrEmpty(upgradePath_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _upgradePath = cfg.GetUpgradePathById(upgradePath_id);
                    }
                }
                return _upgradePath;
            }
        }
        protected UnityAsset _image;
        [DefaultValue("")]
        public string image_id = string.Empty;
        [JsonIgnore]
        public UnityAsset image {
            get {
                if ((_image == null) && (!string.IsNullOrEmpty(image_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _image = cfg.GetUnityAssetById(image_id);
                    }
                }
                return _image;
            }
        }
        [DefaultValue(0)]
        public int duplicateXp = 0;
        [DefaultValue(0)]
        public int upgradeXp = 0;
        protected EffectTemplate[] _globalBuildingEffects;
        public string[] globalBuildingEffects_id = new string[]{};
        [JsonIgnore]
        public EffectTemplate[] globalBuildingEffects {
            get {
                // Only the cache is checked, so GetEffectsList runs even for an empty id array.
                if (_globalBuildingEffects == null) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _globalBuildingEffects = cfg.GetEffectsList(globalBuildingEffects_id);
                    }
                }
                return _globalBuildingEffects;
            }
        }
        /// <summary>
        /// Plain strings that are not resolved to objects; always written under key 8.
        /// </summary>
        public string[] targetableFlags = new string[]{};
        protected EnhanceMaterialTemplate _duplicateMaterial;
        [DefaultValue("")]
        public string duplicateMaterial_id = string.Empty;
        [JsonIgnore]
        public EnhanceMaterialTemplate duplicateMaterial {
            get {
                if ((_duplicateMaterial == null) && (!string.IsNullOrEmpty(duplicateMaterial_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _duplicateMaterial = cfg.GetEnhanceMaterialById(duplicateMaterial_id);
                    }
                }
                return _duplicateMaterial;
            }
        }
        [DefaultValue("")]
        public string description = string.Empty;
        /// <summary>
        /// backgroundImage resolves through GetScalingSpriteById, while image and vfxPrefab use
        /// GetUnityAssetById, so these ids refer to different kinds of config entries.
        /// </summary>
        protected ScalingSprite _backgroundImage;
        [DefaultValue("")]
        public string backgroundImage_id = string.Empty;
        [JsonIgnore]
        public ScalingSprite backgroundImage {
            get {
                if ((_backgroundImage == null) && (!string.IsNullOrEmpty(backgroundImage_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _backgroundImage = cfg.GetScalingSpriteById(backgroundImage_id);
                    }
                }
                return _backgroundImage;
            }
        }
        protected UnityAsset _vfxPrefab;
        [DefaultValue("")]
        public string vfxPrefab_id = string.Empty;
        [JsonIgnore]
        public UnityAsset vfxPrefab {
            get {
                if ((_vfxPrefab == null) && (!string.IsNullOrEmpty(vfxPrefab_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _vfxPrefab = cfg.GetUnityAssetById(vfxPrefab_id);
                    }
                }
                return _vfxPrefab;
            }
        }

        public Statue() {
        }

        public Statue(RakshaRoot root) : base(root) {
        }
        /// <summary>
        /// Each key's read method matches the one Write uses: ReadIntZ for keys 2, 5 and 6,
        /// ReadStrings for keys 7 and 8, and ReadString for the rest. Unknown keys are skipped.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                level = _input.ReadIntZ();
                break;
            case 3:
                upgradePath_id = _input.ReadString();
                break;
            case 4:
                image_id = _input.ReadString();
                break;
            case 5:
                duplicateXp = _input.ReadIntZ();
                break;
            case 6:
                upgradeXp = _input.ReadIntZ();
                break;
            case 7:
                globalBuildingEffects_id = _input.ReadStrings();
                break;
            case 8:
                targetableFlags = _input.ReadStrings();
                break;
            case 9:
                duplicateMaterial_id = _input.ReadString();
                break;
            case 10:
                description = _input.ReadString();
                break;
            case 11:
                backgroundImage_id = _input.ReadString();
                break;
            case 12:
                vfxPrefab_id = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        /// <summary>
        /// Example: a statue with id set, level 2 and upgradeXp 50 writes key 1, key 2 with 2, key
        /// 6 with 50, and keys 7 and 8 with the empty arrays. Every other field stays at its
        /// initializer on read.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            if (level != 0)
            {
                _output.WriteZ(2, level);
            }
            if (!string.IsNullOrEmpty(upgradePath_id)) {
                _output.Write(3, upgradePath_id);
            }
            if (!string.IsNullOrEmpty(image_id)) {
                _output.Write(4, image_id);
            }
            if (duplicateXp != 0)
            {
                _output.WriteZ(5, duplicateXp);
            }
            if (upgradeXp != 0)
            {
                _output.WriteZ(6, upgradeXp);
            }
            _output.Write(7, globalBuildingEffects_id);
            _output.Write(8, targetableFlags);
            if (!string.IsNullOrEmpty(duplicateMaterial_id)) {
                _output.Write(9, duplicateMaterial_id);
            }
            if (description != string.Empty)
            {
                _output.Write(10, description);
            }
            if (!string.IsNullOrEmpty(backgroundImage_id)) {
                _output.Write(11, backgroundImage_id);
            }
            if (!string.IsNullOrEmpty(vfxPrefab_id)) {
                _output.Write(12, vfxPrefab_id);
            }
        }
    }
}
