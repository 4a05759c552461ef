/*
 * Returns a leaderboard event's reward tiers as a LeaderboardEventReward array under key 1.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>A leaderboard event's reward tiers, best first.</summary>
	public class RespLeaderboardEventRewardData : RakshaItem
	{
		/// <summary>
		/// Empty by default. Write leaves out a null or empty array, which the reader then sees as
		/// this empty default.
		/// </summary>
		public LeaderboardEventReward[] rewards = new LeaderboardEventReward[0];

		public RespLeaderboardEventRewardData() {}
		public RespLeaderboardEventRewardData(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: rewards = (LeaderboardEventReward[])_input.ReadObjects(typeof(LeaderboardEventReward)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (rewards != null && rewards.Length > 0) _output.Write(1, rewards);
		}
	}
}
