/*
 * Extends BuildingCharge with effect ids and targetable flags kept in a nested block under key 5,
 * whose keys 1 and 2 reuse numbers the base class already uses; the _wbase flag tells ReadKey and
 * Write which layer they are in.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingChargeAdjacentEffect : BuildingCharge {
		public string[] effects_id = new string[0];
		public string[] targetableFlags = new string[0];
		private EffectTemplate[] _effects;
		private bool _wbase;
		
		public BuildingChargeAdjacentEffect() {
			
		}

        public BuildingChargeAdjacentEffect(RakshaRoot root)
            : base(root)
        {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if(_wbase)
			{
				switch(_key) {
					case 1:
						effects_id = _input.ReadStrings();
						break;
					case 2:
						targetableFlags = _input.ReadStrings();
						break;
					default:
						base.ReadKey(_key, _input);
						break;
				}
			}
			else if(_key == 5)
			{
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}
			else
			{
				base.ReadKey(_key, _input);
			}
		}
		
		/// <summary>
		/// The outer pass writes base fields, then writes this same object as key 5 with _wbase
		/// set, so the recursive call takes the else branch and emits only keys 1 and 2.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(!_wbase)
			{
				base.Write(_output);
				_wbase = true;
				_output.Write(5, this as ProtoItem);
				_wbase = false;
			}
			else
			{
				_output.Write(1, effects_id);
				_output.Write(2, targetableFlags);
			}
		}
		
		[JsonIgnore]
		public EffectTemplate[] effects
		{
			get {
				if(_effects == null) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_effects = gameConfig.GetEffectsList(effects_id);
					}
				}
				return _effects;
			}
		}
	}
}
