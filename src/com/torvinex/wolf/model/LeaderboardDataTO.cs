/*
 * Carries one leaderboard page: player rows, alliance rows, the player's own rows and position,
 * and the next snapshot time. ReadKey assigns known keys and skips others. Write omits zero
 * numbers, a zero type and empty arrays, while both own-row objects are always passed to the
 * output.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A page of a leaderboard and the player's own row.</summary>
	public class LeaderboardDataTO : RakshaItem
	{
		/// <summary>
		/// A type of 0 is not written, so it reads back as the enum's zero value.
		/// </summary>
		public LeaderboardType type;
		public PlayerLeaderBoardItemTO[] items = new PlayerLeaderBoardItemTO[0];
		public AllianceSearchTO[] allianceItems = new AllianceSearchTO[0];
		public PlayerLeaderBoardItemTO myItem;
		public AllianceSearchTO myAllianceItem;
		public int myPosition;
		public long nextExpectedSnapshotTime;

		public LeaderboardDataTO() {}
		public LeaderboardDataTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The cast keeps any number, including one that names no LeaderboardType member.
				case 1: type = (LeaderboardType)_input.ReadUint(); break;
				case 2: items = (PlayerLeaderBoardItemTO[])_input.ReadObjects(typeof(PlayerLeaderBoardItemTO)); break;
				case 3: allianceItems = (AllianceSearchTO[])_input.ReadObjects(typeof(AllianceSearchTO)); break;
				case 4: myItem = (PlayerLeaderBoardItemTO)_input.ReadObject(typeof(PlayerLeaderBoardItemTO)); break;
				case 5: myAllianceItem = (AllianceSearchTO)_input.ReadObject(typeof(AllianceSearchTO)); break;
				case 6: myPosition = _input.ReadIntZ(); break;
				case 7: nextExpectedSnapshotTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (type != 0) _output.Write(1, (uint)type);
			if (items != null && items.Length > 0) _output.Write(2, items);
			if (allianceItems != null && allianceItems.Length > 0) _output.Write(3, allianceItems);
			_output.Write(4, myItem);
			_output.Write(5, myAllianceItem);
			// Position 0 is not sent, so a reader sees 0 both for an explicit 0 and for an absent
			// key.
			if (myPosition != 0) _output.WriteZ(6, myPosition);
			if (nextExpectedSnapshotTime != 0) _output.WriteZ(7, nextExpectedSnapshotTime);
		}
	}
}
