/*
 * Sends a target alliance id as key 1 and a contest template id as key 2. Each is left out of the
 * output when null or empty, and it then reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Challenges another alliance to a contest.</summary>
	public class ReqChallengeToContest : RakshaItem
	{
		public string allianceId;
		public string contestTemplateId;

		public ReqChallengeToContest() {}
		public ReqChallengeToContest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: contestTemplateId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			if (!string.IsNullOrEmpty(contestTemplateId)) _output.Write(2, contestTemplateId);
		}
	}
}
