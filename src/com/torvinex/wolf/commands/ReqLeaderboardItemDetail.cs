/*
 * Encodes a detail request naming an alliance and a leaderboard event, each id under its own key
 * and left out when null or empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for an alliance's details in a leaderboard event.</summary>
	public class ReqLeaderboardItemDetail : RakshaItem
	{
		public string allianceId;
		public string leaderboardEventId;

		public ReqLeaderboardItemDetail() {}
		public ReqLeaderboardItemDetail(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: leaderboardEventId = _input.ReadString(); break;
				// Skipping unknown keys lets a message with extra fields still read.
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			if (!string.IsNullOrEmpty(leaderboardEventId)) _output.Write(2, leaderboardEventId);
		}
	}
}
