/*
 * Holds the matchmaker's numbers for one attacker and defender pick: eleven float ratings, powers
 * and scores, plus difficulty, power, a ghost flag and a queue name. ReadKey maps keys 1 to 15 to
 * those fields and skips any other key. Write emits only non-default values, so a reader gets 0,
 * false or null for anything omitted.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The matchmaker's ratings of a PvP pairing, for analytics.</summary>
	public class MatchMakingPickStats : RakshaItem
	{
		/// <summary>
		/// Keys 1 to 4 hold defender values and keys 5 to 11 attacker values; each field must use
		/// the same key in ReadKey and in Write.
		/// </summary>
		public float defenderDefensiveRating;
		public float defenderDefensivePower;
		public float defenderDefensiveEffPower;
		public float defenderDefensiveScore;
		public float attackerOffensiveScore;
		public float attackerOffensivePower;
		public float attackerOffensiveEffPower;
		public float attackerOffensiveRating;
		public float attackerDefensivePower;
		public float attackerDefensiveRating;
		public float attackerDefensiveScore;
		public int difficulty;
		public float power;
		public bool ghost;
		public string queue;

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
				case 6: attackerOffensivePower = _input.ReadFloat(); break;
				case 7: attackerOffensiveEffPower = _input.ReadFloat(); break;
				case 8: attackerOffensiveRating = _input.ReadFloat(); break;
				case 9: attackerDefensivePower = _input.ReadFloat(); break;
				case 10: attackerDefensiveRating = _input.ReadFloat(); break;
				case 11: attackerDefensiveScore = _input.ReadFloat(); break;
				case 12: difficulty = _input.ReadIntZ(); break;
				case 13: power = _input.ReadFloat(); break;
				case 14: ghost = _input.ReadBool(); break;
				case 15: queue = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A float compared with 0 treats -0.0 as zero, so it is not written, while NaN
			// compares unequal and is written.
			if (defenderDefensiveRating != 0) _output.Write(1, defenderDefensiveRating);
			if (defenderDefensivePower != 0) _output.Write(2, defenderDefensivePower);
			if (defenderDefensiveEffPower != 0) _output.Write(3, defenderDefensiveEffPower);
			if (defenderDefensiveScore != 0) _output.Write(4, defenderDefensiveScore);
			if (attackerOffensiveScore != 0) _output.Write(5, attackerOffensiveScore);
			if (attackerOffensivePower != 0) _output.Write(6, attackerOffensivePower);
			if (attackerOffensiveEffPower != 0) _output.Write(7, attackerOffensiveEffPower);
			if (attackerOffensiveRating != 0) _output.Write(8, attackerOffensiveRating);
			if (attackerDefensivePower != 0) _output.Write(9, attackerDefensivePower);
			if (attackerDefensiveRating != 0) _output.Write(10, attackerDefensiveRating);
			if (attackerDefensiveScore != 0) _output.Write(11, attackerDefensiveScore);
			// difficulty is the only integer here and the only field written with WriteZ.
			if (difficulty != 0) _output.WriteZ(12, difficulty);
			if (power != 0) _output.Write(13, power);
			// ghost is written only when true and queue only when non-empty; an empty queue reads
			// back as null.
			if (ghost) _output.Write(14, ghost);
			if (!string.IsNullOrEmpty(queue)) _output.Write(15, queue);
		}
	}
}
