/*
 * Boost with a BuildingSelector named permitted and a battle effect id resolved lazily from
 * GameConfig. Both fields go into a nested message under tag 7, after the BaseBoost fields.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class BuildingBoost : BaseBoost, DerivedRakshaItem
	{
		/// <summary>
		/// A nested object rather than an id. When null it is not written, and on read it is set
		/// only if field 1 is present.
		/// </summary>
		[DefaultValueAttribute(null)]
		public BuildingSelector permitted;

		EffectTemplate _battleEffect;

		[DefaultValueAttribute("")]
		public string battleEffect_id = string.Empty;

		public BuildingBoost () {}
		public BuildingBoost(RakshaRoot root) : base (root) {}
		[JsonIgnore] public EffectTemplate battleEffect
		{
			get
			{
				if (_battleEffect == null && !string.IsNullOrEmpty(battleEffect_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_battleEffect = _db.GetEffectById(battleEffect_id);
				}
				return _battleEffect;
			}
		}
		/// <summary>
		/// Set only between entering and leaving the tag-7 message, in both ReadKey and Write.
		/// </summary>
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: permitted = (BuildingSelector)_input.ReadObject(typeof(BuildingSelector)); break;
				case 2: battleEffect_id = _input.ReadString(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 7) {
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
				_output.Write(7, this);
				_wbase = false;
			} else {
				if (permitted != null) {
					_output.Write(1, permitted);
				}
				if (!string.IsNullOrEmpty(battleEffect_id)) {
					_output.Write(2, battleEffect_id);
				}
			}
		}
	}
}
