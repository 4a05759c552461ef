/*
 * Sends one alliance id as key 1. A null or empty id is not written, so the reader leaves
 * allianceId null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for an alliance's members.</summary>
	public class ReqGetAllianceMembers : RakshaItem
	{
		public string allianceId;

		public ReqGetAllianceMembers() {}
		public ReqGetAllianceMembers(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
		}
	}
}
