/*
 * Boost carrying one battle effect, referenced by effect_id and resolved lazily from GameConfig.
 * Its field lives in a nested message under tag 6, the tag BaseBoost.ReadAndCreate maps to this
 * class.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class BattleBoost : BaseBoost, DerivedRakshaItem
	{
		EffectTemplate _effect;

		[DefaultValueAttribute("")]
		public string effect_id = string.Empty;

		public BattleBoost () {}
		public BattleBoost(RakshaRoot root) : base (root) {}
		[JsonIgnore] public EffectTemplate effect
		{
			get
			{
				if (_effect == null && !string.IsNullOrEmpty(effect_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_effect = _db.GetEffectById(effect_id);
				}
				return _effect;
			}
		}
		bool _wbase = false;
		/// <summary>
		/// Key 6 at the outer level opens this class's message. While that message is read, key 1
		/// means effect_id and any other key falls back to BaseBoost.
		/// </summary>
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: effect_id = _input.ReadString(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 6) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(6, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(effect_id)) {
					_output.Write(1, effect_id);
				}
			}
		}
	}
}
