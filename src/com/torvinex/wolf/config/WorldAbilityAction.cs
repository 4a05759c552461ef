/*
 * Lists abilities by id together with an AbilityTargets caster value and two floats. These travel
 * in a nested block under key 17 after the base fields. The abilities property turns abilities_id
 * into AbilityTemplate objects through GameConfig.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class WorldAbilityAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue(AbilityTargets.Enemy)]
		public AbilityTargets caster;
		[DefaultValue(0.0f)]
		public float x;
		[DefaultValue(0.0f)]
		public float y;
		public string[] abilities_id = new string[0];
		private AbilityTemplate[] _abilities;
		
		public WorldAbilityAction() {}
		public WorldAbilityAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// The lookup runs even for an empty id list and is cached once it returns non-null. A
		/// missing database leaves the cache null and the lookup is retried next time.
		/// </summary>
		[JsonIgnore]
		public AbilityTemplate[] abilities {
			get {
				if (_abilities == null) {
					var db = (GameConfig) GetDb<GameConfig>();
					if (db != null) _abilities = db.GetAbilitiesList(abilities_id);				}
				return _abilities;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					// The caster enum is read as an unsigned integer and cast back.
					case  1: caster = (AbilityTargets) _input.ReadUint(); break;
					case  2: x = _input.ReadFloat(); break;
					case  3: y = _input.ReadFloat(); break;
					case  5: abilities_id = _input.ReadStrings(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 17) {
				// read base type
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}else{
				base.ReadKey(_key, _input);
			}
		}
		
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				// write base type
				base.Write(_output);
				_wbase = true;
				_output.Write(17, this);
				_wbase = false;
			}else{
				if (caster != AbilityTargets.Enemy) _output.Write(1, (uint) caster);
				if (x != 0.0f) _output.Write(2, x);
				if (y != 0.0f) _output.Write(3, y);
				// abilities_id is written even when it is empty, while the other fields are
				// skipped at Enemy or zero.
				_output.Write(5, abilities_id);
			}
		}
	}
}
