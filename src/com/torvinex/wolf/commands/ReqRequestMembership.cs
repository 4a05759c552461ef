/*
 * Encodes a membership request: alliance id under key 1 and an optional comment under key 2, both
 * omitted when null or empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks to join an alliance.</summary>
	public class ReqRequestMembership : RakshaItem
	{
		public string allianceId;
		public string comment;

		public ReqRequestMembership() {}
		public ReqRequestMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: comment = _input.ReadString(); break;
				// Unknown keys go to Skip, so extra fields do not set anything here.
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			if (!string.IsNullOrEmpty(comment)) _output.Write(2, comment);
		}
	}
}
