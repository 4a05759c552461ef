/*
 * Asks for a player by clide under key 1, with an optional contest id and contest node id under
 * keys 2 and 3.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for another player's village, optionally as a contest node.</summary>
	public class ReqVisitPlayer : RakshaItem
	{
		public string clide;
		public string contestId;
		public string contestNodeId;

		public ReqVisitPlayer() {}
		public ReqVisitPlayer(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: contestId = _input.ReadString(); break;
				case 3: contestNodeId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// The contest fields are each sent only when set. A plain visit therefore carries key
			// 1 alone, and the reader sees null for the other two.
			if (!string.IsNullOrEmpty(contestId)) _output.Write(2, contestId);
			if (!string.IsNullOrEmpty(contestNodeId)) _output.Write(3, contestNodeId);
		}
	}
}
