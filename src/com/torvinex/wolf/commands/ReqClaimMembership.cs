/*
 * Carries the id of the alliance being joined as key 1. Write leaves it out when it is null or
 * empty, and ReadKey skips every other key it meets.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Joins an alliance the player was accepted into.</summary>
	public class ReqClaimMembership : RakshaItem
	{
		public string allianceId;

		public ReqClaimMembership() {}
		public ReqClaimMembership(RakshaRoot root) : base(root) {}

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
