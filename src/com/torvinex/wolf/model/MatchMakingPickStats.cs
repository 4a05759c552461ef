using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>The matchmaker's ratings of a PvP pairing, for analytics.</summary>
	public class MatchMakingPickStats : RakshaItem
	{
		public float defenderDefensiveRating;
		public float defenderDefensivePower;
		public float defenderDefensiveEffPower;
		public float defenderDefensiveScore;
		public float attackerOffensiveScore;

		public MatchMakingPickStats() {}
		public MatchMakingPickStats(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: defenderDefensiveRating = _input.ReadFloat(); break;
				case 2: defenderDefensivePower = _input.ReadFloat(); break;
				case 3: defenderDefensiveEffPower = _input.ReadFloat(); break;
				case 4: defenderDefensiveScore = _input.ReadFloat(); break;
				case 5: attackerOffensiveScore = _input.ReadFloat(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (defenderDefensiveRating != 0) _output.Write(1, defenderDefensiveRating);
			if (defenderDefensivePower != 0) _output.Write(2, defenderDefensivePower);
			if (defenderDefensiveEffPower != 0) _output.Write(3, defenderDefensiveEffPower);
			if (defenderDefensiveScore != 0) _output.Write(4, defenderDefensiveScore);
			if (attackerOffensiveScore != 0) _output.Write(5, attackerOffensiveScore);
		}
	}
}
