/*
 * Holds the cost, mana, spell levels, experience, offensive power values and effect references for
 * one upgrade level, and serializes them through ReadKey and Write under keys 1 to 4 and 6 to 12.
 * Effects travel on the wire as id arrays; the three effect properties turn them into
 * EffectTemplate arrays through GameConfig on first use and cache the result. The id arrays and
 * spellLevels are always written, while the other fields are written only when they differ from
 * their defaults.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TitanUpgradePathLevel : RakshaItem
	{
		[DefaultValue((string) null)]
		public Resource cost;
		[DefaultValue(0)]
		public int extraMana;
		public uint[] spellLevels = new uint[0];
		[DefaultValue(0L)]
		public uint experience;
		/// <summary>
		/// Cache for defenceBuildingEffects; it is filled once from defenceBuildingEffects_id and
		/// is not refreshed if that id array is later replaced.
		/// </summary>
		private EffectTemplate[] _defenceBuildingEffects;
		public string[] defenceBuildingEffects_id = new string[0];
		private EffectTemplate[] _battleTroopEffects;
		public string[] battleTroopEffects_id = new string[0];
		private EffectTemplate[] _battleSquadEffects;
		public string[] battleSquadEffects_id = new string[0];
		[DefaultValue(0L)]
		public uint battleTroopOffensivePower;
		[DefaultValue(0L)]
		public uint ancientOffensivePower;
		[DefaultValue((string) null)]
		public Resource costPerEnhanceMaterialXP;
		[DefaultValue(1f)]
		public float costPerEnhanceMaterialXPMultiplier = 1f;

		public TitanUpgradePathLevel()
		{
		}

		public TitanUpgradePathLevel(RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Unlike the single-id getters, this one calls GetEffectsList even when the id array is
		/// empty; if no GameConfig is reachable the cache stays null and the lookup is retried on
		/// the next get.
		/// </summary>
		[JsonIgnore]
		public EffectTemplate[] defenceBuildingEffects
		{
			get
			{
				if (_defenceBuildingEffects == null)
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_defenceBuildingEffects = db.GetEffectsList(defenceBuildingEffects_id);
					}
				}
				return _defenceBuildingEffects;
			}
		}

		[JsonIgnore]
		public EffectTemplate[] battleTroopEffects
		{
			get
			{
				if (_battleTroopEffects == null)
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_battleTroopEffects = db.GetEffectsList(battleTroopEffects_id);
					}
				}
				return _battleTroopEffects;
			}
		}

		[JsonIgnore]
		public EffectTemplate[] battleSquadEffects
		{
			get
			{
				if (_battleSquadEffects == null)
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_battleSquadEffects = db.GetEffectsList(battleSquadEffects_id);
					}
				}
				return _battleSquadEffects;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					cost = (Resource) _input.ReadObject(typeof(Resource));
					break;
				case 2:
					extraMana = _input.ReadIntZ();
					break;
				case 3:
					spellLevels = _input.ReadUints();
					break;
				case 4:
					experience = _input.ReadUint();
					break;
				case 6:
					defenceBuildingEffects_id = _input.ReadStrings();
					break;
				case 7:
					battleTroopEffects_id = _input.ReadStrings();
					break;
				case 8:
					battleSquadEffects_id = _input.ReadStrings();
					break;
				case 9:
					battleTroopOffensivePower = _input.ReadUint();
					break;
				case 10:
					ancientOffensivePower = _input.ReadUint();
					break;
				case 11:
					costPerEnhanceMaterialXP = (Resource) _input.ReadObject(typeof(Resource));
					break;
				case 12:
					costPerEnhanceMaterialXPMultiplier = _input.ReadFloat();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (cost != null)
			{
				_output.Write(1, cost);
			}
			if (extraMana != 0)
			{
				_output.WriteZ(2, extraMana);
			}
			// spellLevels and the three id arrays are passed to the writer without a null or
			// default check.
			_output.Write(3, spellLevels);
			if (experience != 0)
			{
				_output.Write(4, experience);
			}
			_output.Write(6, defenceBuildingEffects_id);
			_output.Write(7, battleTroopEffects_id);
			_output.Write(8, battleSquadEffects_id);
			if (battleTroopOffensivePower != 0)
			{
				_output.Write(9, battleTroopOffensivePower);
			}
			if (ancientOffensivePower != 0)
			{
				_output.Write(10, ancientOffensivePower);
			}
			if (costPerEnhanceMaterialXP != null)
			{
				_output.Write(11, costPerEnhanceMaterialXP);
			}
			// The multiplier defaults to 1, not 0, so key 12 is omitted at 1f and a stream without
			// it leaves the initializer's 1f in place; 0f is written explicitly.
			if (costPerEnhanceMaterialXPMultiplier != 1f)
			{
				_output.Write(12, costPerEnhanceMaterialXPMultiplier);
			}
		}
	}
}
