/*
 * Carries a challenge status under key 1 as an unsigned number.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of a contest challenge.</summary>
	public class RespChallengeToContest : RakshaItem
	{
		/// <summary>
		/// Default numbering gives Unknown 0, Ok 1 and TargetAlreadyInContest 2. Unknown is never
		/// sent, so a missing key 1 reads as Unknown.
		/// </summary>
		public enum ChallengeStatus { Unknown, Ok, TargetAlreadyInContest }
		public ChallengeStatus status;

		public RespChallengeToContest() {}
		public RespChallengeToContest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (ChallengeStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
