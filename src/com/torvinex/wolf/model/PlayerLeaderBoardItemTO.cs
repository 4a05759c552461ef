/*
 * Holds a leaderboard row: a nested PlayerTO plus position, reward position and score. The player
 * object is always passed to the output; the three ints are written with WriteZ only when
 * non-zero.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's leaderboard row.</summary>
	public class PlayerLeaderBoardItemTO : RakshaItem
	{
		public PlayerTO player;
		public int position;
		public int rewardPosition;
		public int score;

		public PlayerLeaderBoardItemTO() {}
		public PlayerLeaderBoardItemTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// Key 1 holds a complete PlayerTO, the largest item among these files.
				case 1: player = (PlayerTO)_input.ReadObject(typeof(PlayerTO)); break;
				case 2: position = _input.ReadIntZ(); break;
				case 3: rewardPosition = _input.ReadIntZ(); break;
				case 4: score = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, player);
			if (position != 0) _output.WriteZ(2, position);
			if (rewardPosition != 0) _output.WriteZ(3, rewardPosition);
			if (score != 0) _output.WriteZ(4, score);
		}
	}
}
