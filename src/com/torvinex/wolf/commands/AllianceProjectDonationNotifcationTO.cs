/*
 * Carries one donation as keyed fields. ReadKey fills keys 1 to 5 and skips any other key, and
 * Write leaves off null or empty strings and zero counts. The strings start null, so an empty
 * string written here reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>A member's donation to an alliance project.</summary>
	public class AllianceProjectDonationNotifcationTO : RakshaItem
	{
		public string projectTemplateId;
		public string clide;
		public string playerName;
		public int playerDonated;
		public int totalDonated;

		public AllianceProjectDonationNotifcationTO() {}
		public AllianceProjectDonationNotifcationTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: projectTemplateId = _input.ReadString(); break;
				case 2: clide = _input.ReadString(); break;
				case 3: playerName = _input.ReadString(); break;
				// Read with ReadIntZ to match WriteZ in Write; each count must use the same pair
				// on both sides.
				case 4: playerDonated = _input.ReadIntZ(); break;
				case 5: totalDonated = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(projectTemplateId)) _output.Write(1, projectTemplateId);
			if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
			if (!string.IsNullOrEmpty(playerName)) _output.Write(3, playerName);
			if (playerDonated != 0) _output.WriteZ(4, playerDonated);
			if (totalDonated != 0) _output.WriteZ(5, totalDonated);
		}
	}
}
