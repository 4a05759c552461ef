/*
 * Sends one contest template id under key 1. ReadKey fills it from that key and skips all others.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts a kingdom league contest.</summary>
	public class ReqStartKingdomLeague : RakshaItem
	{
		public string contestTemplateId;

		public ReqStartKingdomLeague() {}
		public ReqStartKingdomLeague(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: contestTemplateId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A null or empty id is not written, so a reader gets null in either case.
			if (!string.IsNullOrEmpty(contestTemplateId)) _output.Write(1, contestTemplateId);
		}
	}
}
