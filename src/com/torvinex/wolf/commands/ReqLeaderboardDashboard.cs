/*
 * A request with no fields: Write emits nothing and ReadKey skips every key, so any incoming
 * fields are consumed and ignored.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the leaderboard dashboard.</summary>
	public class ReqLeaderboardDashboard : RakshaItem
	{

		public ReqLeaderboardDashboard() {}
		public ReqLeaderboardDashboard(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
		}
	}
}
