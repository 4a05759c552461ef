/*
 * Holds a replay as three nested objects under keys 1 to 3. Each key read sets only its own field,
 * so a key missing from the stream leaves its field null.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>A battle's replay and the village it was fought on.</summary>
	public class RespReplay : RakshaItem
	{
		public BattleResultTO battleResult;
		public VillageLayout villageLayout;
		public TitanLevelsTO titanLevels;

		public RespReplay() {}
		public RespReplay(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleResult = (BattleResultTO)_input.ReadObject(typeof(BattleResultTO)); break;
				case 2: villageLayout = (VillageLayout)_input.ReadObject(typeof(VillageLayout)); break;
				case 3: titanLevels = (TitanLevelsTO)_input.ReadObject(typeof(TitanLevelsTO)); break;
				// An unknown key is skipped so that the keys after it can still be read.
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, battleResult);
			_output.Write(2, villageLayout);
			_output.Write(3, titanLevels);
		}
	}
}
