/*
 * Carries a reward lookup with leaderboardEventId under key 1 and pointsEventId under key 2;
 * ReadKey and Write must keep those numbers in step.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for a leaderboard event's rewards.</summary>
	public class ReqLeaderboardEventRewardData : RakshaItem
	{
		public string leaderboardEventId;
		public string pointsEventId;

		public ReqLeaderboardEventRewardData() {}
		public ReqLeaderboardEventRewardData(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: leaderboardEventId = _input.ReadString(); break;
				case 2: pointsEventId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(leaderboardEventId)) _output.Write(1, leaderboardEventId);
			// Either id may be omitted; a string set to empty is sent as absent and reads back
			// null.
			if (!string.IsNullOrEmpty(pointsEventId)) _output.Write(2, pointsEventId);
		}
	}
}
