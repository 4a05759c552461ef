/*
 * Carries one entity's configuration: numeric stats, costs, text and string ids that point at
 * other records in GameConfig. ReadKey fills the fields one numbered key at a time from a
 * ProtoInput. Write emits the same keys and leaves out most values that equal their declared
 * defaults, so a reader keeps the initialized value. The JsonIgnore properties turn each *_id
 * string into an object on first access through GetDb<GameConfig>() and keep it in a private
 * field. Nothing here clears those fields, so an id changed after a successful lookup keeps
 * returning the earlier object.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	/// <summary>
	/// generated class for EntityTemplate
	/// </summary>
	public class EntityTemplate : RakshaItem {
		[DefaultValueAttribute(0)]
		public int hp;
		[DefaultValueAttribute(0f)]
		public float speed;
		[DefaultValueAttribute(0f)]
		public float physicalRadius;
		[DefaultValueAttribute("")]
		public string upgradePath_id = string.Empty;
		/// <summary>
		/// Cache for upgradePath. It stays null until a lookup returns something, so a missing id
		/// or an absent GameConfig is tried again on each access.
		/// </summary>
		private UpgradePath _upgradePath;
		[DefaultValueAttribute(0)]
		public int level;
		[DefaultValueAttribute(0)]
		public int upgradeSecs;
		[DefaultValueAttribute("")]
		public string requirement_id = string.Empty;
		private RequirementTemplate _requirement;
		[DefaultValueAttribute(null)]
		public Resource cost;
		[DefaultValueAttribute("")]
		public string name = string.Empty;
		public string[] tags = new string[0];
		public EntityStat[] stats = new EntityStat[0];
		[DefaultValueAttribute("")]
		public string description = string.Empty;
		/// <summary>
		/// The default is 1, not 0. Write omits key 13 only when threat is exactly 1f, and the
		/// reader's initializer restores that value.
		/// </summary>
		[DefaultValueAttribute(1f)]
		public float threat = 1f;
		[DefaultValueAttribute("")]
		public string specialityText = string.Empty;
		[DefaultValueAttribute("")]
		public string soundKey = string.Empty;
		[DefaultValueAttribute("")]
		public string prefab_id = string.Empty;
		private UnityAsset _prefab;
		[DefaultValueAttribute(null)]
		public Resource extraCost;
		public string[] passiveEffects_id = new string[0];
		private EffectTemplate[] _passiveEffects;
		public string[] abilities_id = new string[0];
		private AbilityTemplate[] _abilities;
		public string[] abilitiesOnDestroy_id = new string[0];
		private AbilityTemplate[] _abilitiesOnDestroy;
		/// <summary>
		/// Starts as "default", so feedbackLayer resolves a layer even when key 103 never arrives.
		/// Write still sends key 103 whenever the id is non-empty, including "default".
		/// </summary>
		[DefaultValueAttribute("default")]
		public string feedbackLayer_id = "default";
		private FeedbackLayer _feedbackLayer;
		[DefaultValueAttribute(null)]
		public Resource sellValue;
		[DefaultValueAttribute(false)]
		public bool forceTargetable;

		public EntityTemplate() {
		}

		public EntityTemplate(RakshaRoot root) : base(root) {
		}

		[JsonIgnore]
		public UpgradePath upgradePath {
			get {
				if (_upgradePath == null && !string.IsNullOrEmpty(upgradePath_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_upgradePath = _config.GetUpgradePathById(upgradePath_id);
					}
				}
				return _upgradePath;
			}
		}

		[JsonIgnore]
		public RequirementTemplate requirement {
			get {
				if (_requirement == null && !string.IsNullOrEmpty(requirement_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_requirement = _config.GetRequirementById(requirement_id);
					}
				}
				return _requirement;
			}
		}

		[JsonIgnore]
		public UnityAsset prefab {
			get {
				if (_prefab == null && !string.IsNullOrEmpty(prefab_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_prefab = _config.GetUnityAssetById(prefab_id);
					}
				}
				return _prefab;
			}
		}

		[JsonIgnore]
		public EffectTemplate[] passiveEffects {
			// Unlike the single-id properties, the list lookups run even when passiveEffects_id is
			// empty. Whatever GetEffectsList returns is kept only if it is non-null.
			get {
				if (_passiveEffects == null) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_passiveEffects = _config.GetEffectsList(passiveEffects_id);
					}
				}
				return _passiveEffects;
			}
		}

		[JsonIgnore]
		public AbilityTemplate[] abilities {
			get {
				if (_abilities == null) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_abilities = _config.GetAbilitiesList(abilities_id);
					}
				}
				return _abilities;
			}
		}

		[JsonIgnore]
		public AbilityTemplate[] abilitiesOnDestroy {
			get {
				if (_abilitiesOnDestroy == null) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_abilitiesOnDestroy = _config.GetAbilitiesList(abilitiesOnDestroy_id);
					}
				}
				return _abilitiesOnDestroy;
			}
		}

		[JsonIgnore]
		public FeedbackLayer feedbackLayer {
			get {
				if (_feedbackLayer == null && !string.IsNullOrEmpty(feedbackLayer_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_feedbackLayer = _config.GetFeedbackLayerById(feedbackLayer_id);
					}
				}
				return _feedbackLayer;
			}
		}

		/// <summary>
		/// Called per key read from the stream. The numbers must match those used in Write. Keys 14
		/// to 17 and 22 to 99 have no case and fall through to Skip.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				// ReadIntZ pairs with the WriteZ calls for keys 1, 5 and 6. Changing one side
				// without the other would misread the value.
				case 1: hp = _input.ReadIntZ(); break;
				case 2: speed = _input.ReadFloat(); break;
				case 3: physicalRadius = _input.ReadFloat(); break;
				case 4: upgradePath_id = _input.ReadString(); break;
				case 5: level = _input.ReadIntZ(); break;
				case 6: upgradeSecs = _input.ReadIntZ(); break;
				case 7: requirement_id = _input.ReadString(); break;
				case 8: cost = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 9: name = _input.ReadString(); break;
				case 10: tags = _input.ReadStrings(); break;
				case 11: stats = (EntityStat[])_input.ReadObjects(typeof(EntityStat)); break;
				case 12: description = _input.ReadString(); break;
				case 13: threat = _input.ReadFloat(); break;
				case 18: specialityText = _input.ReadString(); break;
				case 19: soundKey = _input.ReadString(); break;
				case 20: prefab_id = _input.ReadString(); break;
				case 21: extraCost = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 100: passiveEffects_id = _input.ReadStrings(); break;
				case 101: abilities_id = _input.ReadStrings(); break;
				case 102: abilitiesOnDestroy_id = _input.ReadStrings(); break;
				case 103: feedbackLayer_id = _input.ReadString(); break;
				case 104: sellValue = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 105: forceTargetable = _input.ReadBool(); break;
				// Unknown keys are skipped, so data carrying extra keys still loads and leaves the
				// other fields intact.
				default: _input.Skip(); break;
			}
		}

		/// <summary>
		/// Keys are written in ascending order. A field left at its default is omitted, so after a
		/// round trip it takes its initializer value.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (hp != 0) _output.WriteZ(1, hp);
			if (speed != 0f) _output.Write(2, speed);
			if (physicalRadius != 0f) _output.Write(3, physicalRadius);
			if (!string.IsNullOrEmpty(upgradePath_id)) _output.Write(4, upgradePath_id);
			if (level != 0) _output.WriteZ(5, level);
			if (upgradeSecs != 0) _output.WriteZ(6, upgradeSecs);
			if (!string.IsNullOrEmpty(requirement_id)) _output.Write(7, requirement_id);
			if (cost != null) _output.Write(8, cost);
			if (name != string.Empty) _output.Write(9, name);
			// tags and the three id arrays are written unconditionally, even when empty, unlike
			// the scalar fields.
			_output.Write(10, tags);
			if (stats != null) _output.Write(11, stats);
			if (description != string.Empty) _output.Write(12, description);
			if (threat != 1f) _output.Write(13, threat);
			if (specialityText != string.Empty) _output.Write(18, specialityText);
			if (!string.IsNullOrEmpty(soundKey)) _output.Write(19, soundKey);
			if (!string.IsNullOrEmpty(prefab_id)) _output.Write(20, prefab_id);
			if (extraCost != null) _output.Write(21, extraCost);
			_output.Write(100, passiveEffects_id);
			_output.Write(101, abilities_id);
			_output.Write(102, abilitiesOnDestroy_id);
			if (!string.IsNullOrEmpty(feedbackLayer_id)) _output.Write(103, feedbackLayer_id);
			if (sellValue != null) _output.Write(104, sellValue);
			if (forceTargetable) _output.Write(105, forceTargetable);
		}
	}
}
