/*
 * Sends the rate-the-game prompt state: confirmed and dismissed times as longs under keys 1 and 2,
 * and a client version string under key 3.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves when the rate-the-game prompt was confirmed or dismissed.</summary>
	public class ReqUpdateRateGame : RakshaItem
	{
		public long rateGameConfirmedTime;
		public long rateGameDismissedTime;
		public string rateGameClientVersion;

		public ReqUpdateRateGame() {}
		public ReqUpdateRateGame(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: rateGameConfirmedTime = _input.ReadLongZ(); break;
				case 2: rateGameDismissedTime = _input.ReadLongZ(); break;
				case 3: rateGameClientVersion = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Zero times and a null or empty version are left out, so the reader keeps 0 or null
			// for them. For example, a confirmed time alone sends only key 1.
			if (rateGameConfirmedTime != 0) _output.WriteZ(1, rateGameConfirmedTime);
			if (rateGameDismissedTime != 0) _output.WriteZ(2, rateGameDismissedTime);
			if (!string.IsNullOrEmpty(rateGameClientVersion)) _output.Write(3, rateGameClientVersion);
		}
	}
}
