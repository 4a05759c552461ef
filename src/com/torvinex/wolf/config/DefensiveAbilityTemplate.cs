/*
 * Configures a defensive ability: its linked AbilityTemplate, display text and image, damage and
 * duration figures for display, element type, tower effect prefab, and a flag tied to daily
 * campaigns. Each field maps to one of keys 1 to 12 in both ReadKey and Write. The ability and the
 * two asset references are kept as ids and resolved lazily from the GameConfig returned by GetDb.
 * Each property skips the lookup while its id is empty and caches the first non-null result.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DefensiveAbilityTemplate : RakshaItem {
		public DefensiveAbilityTemplate() {}
		public DefensiveAbilityTemplate(RakshaRoot root) : base(root) {}
		
		[DefaultValue("")]
		public string id = string.Empty;
		[DefaultValue("")]
		public string ability_id = string.Empty;
		[JsonIgnore]
		public AbilityTemplate ability {
			get {
				// A cached _ability is returned even if ability_id is reassigned later; a new
				// lookup happens only while the cache is null.
				if (_ability == null && !string.IsNullOrEmpty(ability_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_ability = db.GetAbilityById(ability_id);
					}
				}
				return _ability;
			}
		}
		private AbilityTemplate _ability;
		[DefaultValue("")]
		public string colour = string.Empty;
		[DefaultValue("")]
		public string title = string.Empty;
		[DefaultValue("")]
		public string desc = string.Empty;
		[DefaultValue("")]
		public string uiImage_id = string.Empty;
		[JsonIgnore]
		public UnityAsset uiImage {
			get {
				if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_uiImage = db.GetUnityAssetById(uiImage_id);
					}
				}
				return _uiImage;
			}
		}
		private UnityAsset _uiImage;
		[DefaultValue("")]
		public string detailText = string.Empty;
		/// <summary>
		/// Both arrays start empty, so a template whose data lacks key 8 or key 9 still yields an
		/// array.
		/// </summary>
		public DamageInfo[] displayDamages = new DamageInfo[0];
		public float[] displayDurations = new float[0];
		[DefaultValue(TitanElementType.TitanElementFire)]
		public TitanElementType type;
		[DefaultValue("")]
		public string towerEffectPrefab_id = string.Empty;
		[JsonIgnore]
		public UnityAsset towerEffectPrefab {
			get {
				if (_towerEffectPrefab == null && !string.IsNullOrEmpty(towerEffectPrefab_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_towerEffectPrefab = db.GetUnityAssetById(towerEffectPrefab_id);
					}
				}
				return _towerEffectPrefab;
			}
		}
		private UnityAsset _towerEffectPrefab;
		[DefaultValue(false)]
		public bool notAllowedOnDailyCampaign;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					ability_id = _input.ReadString();
					break;
				case 3:
					colour = _input.ReadString();
					break;
				case 4:
					title = _input.ReadString();
					break;
				case 5:
					desc = _input.ReadString();
					break;
				case 6:
					uiImage_id = _input.ReadString();
					break;
				case 7:
					detailText = _input.ReadString();
					break;
				case 8:
					// Elements are read as plain DamageInfo objects, with no factory to pick a
					// type per element as BaseReward.ReadAndCreate does for rewards.
					displayDamages = (DamageInfo[])_input.ReadObjects(typeof(DamageInfo));
					break;
				case 9:
					displayDurations = _input.ReadFloats();
					break;
				case 10:
					type = (TitanElementType)_input.ReadUint();
					break;
				case 11:
					towerEffectPrefab_id = _input.ReadString();
					break;
				case 12:
					notAllowedOnDailyCampaign = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		/// <summary>
		/// Written in key order. Key 9 is always written, key 8 whenever displayDamages is not
		/// null, and the rest only when not empty, zero or false. For example, type left at its
		/// zero enum value with notAllowedOnDailyCampaign false produces neither key 10 nor key 12.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(id)) {
				_output.Write(1, id);
			}
			if (!string.IsNullOrEmpty(ability_id)) {
				_output.Write(2, ability_id);
			}
			if (!string.IsNullOrEmpty(colour)) {
				_output.Write(3, colour);
			}
			if (title != string.Empty) {
				_output.Write(4, title);
			}
			if (desc != string.Empty) {
				_output.Write(5, desc);
			}
			if (!string.IsNullOrEmpty(uiImage_id)) {
				_output.Write(6, uiImage_id);
			}
			if (detailText != string.Empty) {
				_output.Write(7, detailText);
			}
			if (displayDamages != null) {
				_output.Write(8, displayDamages);
			}
			_output.Write(9, displayDurations);
			if (type != (TitanElementType)0) {
				_output.Write(10, (uint)type);
			}
			if (!string.IsNullOrEmpty(towerEffectPrefab_id)) {
				_output.Write(11, towerEffectPrefab_id);
			}
			if (notAllowedOnDailyCampaign) {
				_output.Write(12, notAllowedOnDailyCampaign);
			}
		}
	}
}
