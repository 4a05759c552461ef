/*
 * Names a contest and one of its nodes as keys 1 and 2. ReadKey passes over keys it does not know
 * rather than failing, and Write leaves out either id when it is null or empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts an attack on a node of a contest (war) map.</summary>
	public class ReqAttackContestNode : RakshaItem
	{
		public string contestId;
		public string contestNodeId;

		public ReqAttackContestNode() {}
		public ReqAttackContestNode(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: contestId = _input.ReadString(); break;
				case 2: contestNodeId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(contestId)) _output.Write(1, contestId);
			if (!string.IsNullOrEmpty(contestNodeId)) _output.Write(2, contestNodeId);
		}
	}
}
