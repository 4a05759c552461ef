/*
 * Describes a damage modifier and serializes it under keys 1 to 6 and 10; keys 7 to 9 are not
 * handled, so the default case skips them. The trigger abilities are kept as ids and resolved into
 * AbilityTemplate objects on the first access to triggerAbilities, through the GameConfig returned
 * by GetDb.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DamageModifierEffect : RakshaItem {
		public DamageModifierEffect() {}
		public DamageModifierEffect(RakshaRoot root) : base(root) {}
		
		[DefaultValue(false)]
		public bool additive;
		[DefaultValue(0f)]
		public float value;
		public string[] damageTypes = new string[0];
		public string[] targetTypes = new string[0];
		[DefaultValue(DamageModifierDirection.DamageOnly)]
		public DamageModifierDirection direction;
		[DefaultValue(0f)]
		public float lifeSteal;
		public string[] triggerAbilities_id = new string[0];
		[JsonIgnore]
		public AbilityTemplate[] triggerAbilities {
			get {
				// There is no empty check here, so an empty id array still runs the lookup, and a
				// null result is retried on the next access.
				if (_triggerAbilities == null) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_triggerAbilities = db.GetAbilitiesList(triggerAbilities_id);
					}
				}
				return _triggerAbilities;
			}
		}
		private AbilityTemplate[] _triggerAbilities;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					additive = _input.ReadBool();
					break;
				case 2:
					value = _input.ReadFloat();
					break;
				case 3:
					damageTypes = _input.ReadStrings();
					break;
				case 4:
					targetTypes = _input.ReadStrings();
					break;
				case 5:
					direction = (DamageModifierDirection)_input.ReadUint();
					break;
				case 6:
					lifeSteal = _input.ReadFloat();
					break;
				case 10:
					triggerAbilities_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (additive) {
				_output.Write(1, additive);
			}
			if (value != 0f) {
				_output.Write(2, value);
			}
			// The three string arrays go to Write with no null or empty check, while the scalar
			// fields are written only when set.
			_output.Write(3, damageTypes);
			_output.Write(4, targetTypes);
			if (direction != (DamageModifierDirection)0) {
				_output.Write(5, (uint)direction);
			}
			if (lifeSteal != 0f) {
				_output.Write(6, lifeSteal);
			}
			_output.Write(10, triggerAbilities_id);
		}
	}
}
