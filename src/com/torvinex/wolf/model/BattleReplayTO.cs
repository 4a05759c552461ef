/*
 * Holds the inputs of one battle for replay and moves them through the proto stream. Squads and
 * player inputs are nested object arrays, and boosts are a string list. Write sends only non-empty
 * arrays and strings and non-zero numbers, so a default replay writes no keys at all.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>What a battle replay needs: the attacker's squads, titan, boosts and inputs.</summary>
	public class BattleReplayTO : RakshaItem
	{
		public BattleSquadTO[] squads = new BattleSquadTO[0];
		public PlayerInputTO[] inputs = new PlayerInputTO[0];
		public string[] boostsUsed = new string[0];
		public string titanConfigId;
		public int titanLevel;
		public string titanRarityId;
		/// <summary>
		/// configVersion and engineVersion go out only when non-zero, so a reader that finds no key
		/// 7 or 8 keeps 0.
		/// </summary>
		public int configVersion;
		public int engineVersion;

		public BattleReplayTO() {}
		public BattleReplayTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The cast to BattleSquadTO[] succeeds only if ReadObjects returns an array of
				// that element type, which is why the type is passed in.
				case 1: squads = (BattleSquadTO[])_input.ReadObjects(typeof(BattleSquadTO)); break;
				case 2: inputs = (PlayerInputTO[])_input.ReadObjects(typeof(PlayerInputTO)); break;
				case 3: boostsUsed = _input.ReadStrings(); break;
				case 4: titanConfigId = _input.ReadString(); break;
				case 5: titanLevel = _input.ReadIntZ(); break;
				case 6: titanRarityId = _input.ReadString(); break;
				case 7: configVersion = _input.ReadIntZ(); break;
				case 8: engineVersion = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (squads != null && squads.Length > 0) _output.Write(1, squads);
			if (inputs != null && inputs.Length > 0) _output.Write(2, inputs);
			if (boostsUsed != null && boostsUsed.Length > 0) _output.Write(3, boostsUsed);
			if (!string.IsNullOrEmpty(titanConfigId)) _output.Write(4, titanConfigId);
			if (titanLevel != 0) _output.WriteZ(5, titanLevel);
			if (!string.IsNullOrEmpty(titanRarityId)) _output.Write(6, titanRarityId);
			if (configVersion != 0) _output.WriteZ(7, configVersion);
			if (engineVersion != 0) _output.WriteZ(8, engineVersion);
		}
	}
}
