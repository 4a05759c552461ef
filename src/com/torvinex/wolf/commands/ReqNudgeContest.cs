/*
 * Carries a contest nudge that identifies the stage through three ids, template, contest and
 * stage, under keys 1 to 3.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Reminds the alliance of a contest stage.</summary>
	public class ReqNudgeContest : RakshaItem
	{
		public string contestTemplateId;
		public string contestId;
		public string stageId;

		public ReqNudgeContest() {}
		public ReqNudgeContest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: contestTemplateId = _input.ReadString(); break;
				case 2: contestId = _input.ReadString(); break;
				case 3: stageId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Each id is written independently, so any subset may be missing; a receiver sees a
			// missing id as null.
			if (!string.IsNullOrEmpty(contestTemplateId)) _output.Write(1, contestTemplateId);
			if (!string.IsNullOrEmpty(contestId)) _output.Write(2, contestId);
			if (!string.IsNullOrEmpty(stageId)) _output.Write(3, stageId);
		}
	}
}
