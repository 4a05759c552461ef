/*
 * Wraps one LeaderboardDataTO as a nested object under key 1, read by ReadObject and written back
 * under the same key.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>A page of a leaderboard.</summary>
	public class RespLeaderboard : RakshaItem
	{
		public LeaderboardDataTO leaderboard;

		public RespLeaderboard() {}
		public RespLeaderboard(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: leaderboard = (LeaderboardDataTO)_input.ReadObject(typeof(LeaderboardDataTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Passed to Write on every call with no null check.
			_output.Write(1, leaderboard);
		}
	}
}
