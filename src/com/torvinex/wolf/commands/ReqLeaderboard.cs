/*
 * Encodes a leaderboard page request: a type, an offset and count for paging, and two optional
 * ids, each under its own key with zero or empty values left out.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for a page of a leaderboard.</summary>
	public class ReqLeaderboard : RakshaItem
	{
		public LeaderboardType type;
		public int offset;
		public int count;
		public string pointsEventId;
		public string relicId;

		public ReqLeaderboard() {}
		public ReqLeaderboard(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The enum travels as an unsigned integer; Write skips value 0, and an absent key
				// leaves type at 0, so the zero member still round-trips.
				case 1: type = (LeaderboardType)_input.ReadUint(); break;
				case 2: offset = _input.ReadIntZ(); break;
				case 3: count = _input.ReadIntZ(); break;
				case 4: pointsEventId = _input.ReadString(); break;
				case 5: relicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (type != 0) _output.Write(1, (uint)type);
			if (offset != 0) _output.WriteZ(2, offset);
			if (count != 0) _output.WriteZ(3, count);
			if (!string.IsNullOrEmpty(pointsEventId)) _output.Write(4, pointsEventId);
			if (!string.IsNullOrEmpty(relicId)) _output.Write(5, relicId);
		}
	}
}
