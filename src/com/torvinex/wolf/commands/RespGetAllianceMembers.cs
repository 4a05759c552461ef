/*
 * Returns alliance members as an AllianceMemberTO array under key 1, with other keys skipped.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>An alliance's members.</summary>
	public class RespGetAllianceMembers : RakshaItem
	{
		public AllianceMemberTO[] members = new AllianceMemberTO[0];

		public RespGetAllianceMembers() {}
		public RespGetAllianceMembers(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: members = (AllianceMemberTO[])_input.ReadObjects(typeof(AllianceMemberTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Left out when null or empty, in which case a reader keeps the empty default members
			// array.
			if (members != null && members.Length > 0) _output.Write(1, members);
		}
	}
}
