/*
 * Describes a modifier on a cast: a tag, damage and effect-time multipliers, and lists of troop
 * and effect ids. Two properties resolve those id lists to TroopTemplate and EffectTemplate arrays
 * through GameConfig. ReadKey and Write map the fields to numbers 1, 2, 3, 5 and 6, and reading
 * skips any other number, 4 included.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class CastModifier :RakshaItem
    {
            private TroopTemplate[] _overrideSpawnTroops;
            private EffectTemplate[] _troopSpawnPassiveEffects;
            [DefaultValue("")]
            public string tag = string.Empty;
            [DefaultValue(1.0f)]
            public float damageMultiplier = 1f;
            [DefaultValue(1.0f)]
            public float effectTimeMultiplier = 1f;
            public string[] overrideSpawnTroops_id = {};
            public string[] troopSpawnPassiveEffects_id = {};
				public CastModifier () {}
				public CastModifier (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public TroopTemplate[] overrideSpawnTroops {
					get {
						// Unlike the single-id lookups, there is no empty check here. Once
						// GameConfig is available, the list result is cached even for an empty id
						// array; until then the getter returns null.
						if (_overrideSpawnTroops == null) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_overrideSpawnTroops = db.GetTroopsList(overrideSpawnTroops_id);
							}
						}
						return _overrideSpawnTroops;
					}
				}
				[JsonIgnore]
				public EffectTemplate[] troopSpawnPassiveEffects {
					get {
						if (_troopSpawnPassiveEffects == null) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_troopSpawnPassiveEffects = db.GetEffectsList(troopSpawnPassiveEffects_id);
							}
						}
						return _troopSpawnPassiveEffects;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					switch (_key) {
					case 1:
						tag = _input.ReadString ();
						break;
					case 2:
						damageMultiplier = _input.ReadFloat ();
						break;
					case 3:
						effectTimeMultiplier = _input.ReadFloat ();
						break;
					case 5:
						overrideSpawnTroops_id = _input.ReadStrings ();
						break;
					case 6:
						troopSpawnPassiveEffects_id = _input.ReadStrings ();
						break;
					default:
						_input.Skip ();
						break;
					}
				}
				public override void Write (ProtoOutput _output)
				{
					if (!string.IsNullOrEmpty (tag)) {
						_output.Write (1, tag);
					}
					// Both multipliers default to 1, so 1f is left out on write. A reader that
					// sees no field 2 or 3 keeps the initializer value of 1.
					if (damageMultiplier != 1f) {
						_output.Write (2, damageMultiplier);
					}
					if (effectTimeMultiplier != 1f) {
						_output.Write (3, effectTimeMultiplier);
					}
					// Both id arrays are written with no null or empty check.
					_output.Write (5, overrideSpawnTroops_id);
					_output.Write (6, troopSpawnPassiveEffects_id);
				}
    }
}
