/*
 * Holds a list of ability ids under key 1, which Write always emits. The ids are resolved into
 * AbilityTemplate objects through the GameConfig from GetDb on the first access to
 * abilitiesOnFinish. The lookup runs even for an empty list, and its result is cached only when
 * not null.
 */
using raksha;
using JsonFx.Json;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DisruptEffect : RakshaItem {
		public DisruptEffect() {}
		public DisruptEffect(RakshaRoot root) : base(root) {}
		
		public string[] abilitiesOnFinish_id = new string[0];
		[JsonIgnore]
		public AbilityTemplate[] abilitiesOnFinish {
			get {
				if (_abilitiesOnFinish == null) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_abilitiesOnFinish = db.GetAbilitiesList(abilitiesOnFinish_id);
					}
				}
				return _abilitiesOnFinish;
			}
		}
		private AbilityTemplate[] _abilitiesOnFinish;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					abilitiesOnFinish_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			_output.Write(1, abilitiesOnFinish_id);
		}
	}
}
