/*
 * Carries a project's state through the proto stream. This includes nested donation records read
 * with ReadObjects and perk ids read as a string list. Write sends only values that differ from
 * their defaults: non-empty strings, true flags, non-zero numbers and non-empty arrays.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The state of an alliance project.</summary>
	public class AllianceProjectStatusTO : RakshaItem
	{
		public string projectTemplateId;
		public string relicId;
		public bool completed;
		public bool inProgress;
		public long cooldownEndTime;
		/// <summary>
		/// Both arrays start empty rather than null, so code can loop over them even when the
		/// stream had no key 6 or 7.
		/// </summary>
		public string[] currentPerkIds = new string[0];
		public AllianceProjectDonationTO[] donations = new AllianceProjectDonationTO[0];
		public long expiryTime;
		public int totalDonated;

		public AllianceProjectStatusTO() {}
		public AllianceProjectStatusTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: projectTemplateId = _input.ReadString(); break;
				case 2: relicId = _input.ReadString(); break;
				case 3: completed = _input.ReadBool(); break;
				case 4: inProgress = _input.ReadBool(); break;
				case 5: cooldownEndTime = _input.ReadLongZ(); break;
				case 6: currentPerkIds = _input.ReadStrings(); break;
				case 7: donations = (AllianceProjectDonationTO[])_input.ReadObjects(typeof(AllianceProjectDonationTO)); break;
				case 8: expiryTime = _input.ReadLongZ(); break;
				case 9: totalDonated = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(projectTemplateId)) _output.Write(1, projectTemplateId);
			if (!string.IsNullOrEmpty(relicId)) _output.Write(2, relicId);
			if (completed) _output.Write(3, completed);
			if (inProgress) _output.Write(4, inProgress);
			if (cooldownEndTime != 0) _output.WriteZ(5, cooldownEndTime);
			// The null check lets a caller set the array to null. Null and empty both send
			// nothing, and on a new instance they read back as the empty default.
			if (currentPerkIds != null && currentPerkIds.Length > 0) _output.Write(6, currentPerkIds);
			if (donations != null && donations.Length > 0) _output.Write(7, donations);
			if (expiryTime != 0) _output.WriteZ(8, expiryTime);
			if (totalDonated != 0) _output.WriteZ(9, totalDonated);
		}
	}
}
