/*
 * Boost with an extra squad and its banner, extra mana, a size boost for all squads and a list of
 * global troop effects. The references are ids resolved lazily through GameConfig. The fields are
 * stored in a nested message under tag 5, after the BaseBoost fields.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class BattleSetupBoost : BaseBoost, DerivedRakshaItem
	{
		TroopTemplate _extraSquad;

		[DefaultValueAttribute("")]
		public string extraSquad_id = string.Empty;

		[DefaultValueAttribute(0)]
		public int extraMana;

		[DefaultValueAttribute(0)]
		public int allSquadsSizeBoost;

		BannerTemplate _extraSquadBanner;

		[DefaultValueAttribute("")]
		public string extraSquadBanner_id = string.Empty;

		EffectTemplate [] _globalTroopEffects;

		/// <summary>
		/// Effect ids in order; the resolved globalTroopEffects array is built from these.
		/// </summary>
		public string [] globalTroopEffects_id = new string[0];

		public BattleSetupBoost () {}
		public BattleSetupBoost(RakshaRoot root) : base (root) {}
		[JsonIgnore] public TroopTemplate extraSquad
		{
			get
			{
				if (_extraSquad == null && !string.IsNullOrEmpty(extraSquad_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_extraSquad = _db.GetTroopById(extraSquad_id);
				}
				return _extraSquad;
			}
		}
		[JsonIgnore] public BannerTemplate extraSquadBanner
		{
			get
			{
				if (_extraSquadBanner == null && !string.IsNullOrEmpty(extraSquadBanner_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_extraSquadBanner = _db.GetBannerById(extraSquadBanner_id);
				}
				return _extraSquadBanner;
			}
		}
		/// <summary>
		/// Unlike the single-id getters, this one has no empty check. It calls GetEffectsList even
		/// for an empty id array, and tries again whenever the cached result is null.
		/// </summary>
		[JsonIgnore] public EffectTemplate [] globalTroopEffects
		{
			get
			{
				if (_globalTroopEffects == null)
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_globalTroopEffects = _db.GetEffectsList(globalTroopEffects_id);
				}
				return _globalTroopEffects;
			}
		}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				// Key 2 has no case here, so inside the tag-5 message it goes to
				// BaseBoost.ReadKey.
				switch(_key)
				{
				case 1: extraSquad_id = _input.ReadString(); break;
				case 3: extraMana = _input.ReadIntZ(); break;
				case 4: allSquadsSizeBoost = _input.ReadIntZ(); break;
				case 5: extraSquadBanner_id = _input.ReadString(); break;
				case 6: globalTroopEffects_id = _input.ReadStrings(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 5) {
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
				_output.Write(5, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(extraSquad_id)) {
					_output.Write(1, extraSquad_id);
				}
				if (extraMana != 0) {
					_output.WriteZ(3, extraMana);
				}
				if (allSquadsSizeBoost != 0) {
					_output.WriteZ(4, allSquadsSizeBoost);
				}
				if (!string.IsNullOrEmpty(extraSquadBanner_id)) {
					_output.Write(5, extraSquadBanner_id);
				}
				// Handed to the writer with no null or empty check, unlike every other field of
				// this class.
				_output.Write(6, globalTroopEffects_id);
			}
		}
	}
}
