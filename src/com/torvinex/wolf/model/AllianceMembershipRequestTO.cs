/*
 * Carries one join request through the proto stream. Each key in ReadKey is paired with the same
 * key in Write, and Write skips empty strings and the Unknown status.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's request to join an alliance.</summary>
	public class AllianceMembershipRequestTO : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, so it is the default of a new request and is never written. A reader that
		/// sees no key 4 keeps Unknown.
		/// </summary>
		public enum AllianceMembershipStatus { Unknown, Requested, Approved, Rejected }
		public string allianceId;
		public string allianceName;
		public string clide;
		public AllianceMembershipStatus status;
		public string playerName;
		public PersonalFlag playerFlag;

		public AllianceMembershipRequestTO() {}
		public AllianceMembershipRequestTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: allianceName = _input.ReadString(); break;
				case 3: clide = _input.ReadString(); break;
				// The status travels as an unsigned int and is cast back here, matching the uint
				// cast in Write.
				case 4: status = (AllianceMembershipStatus)_input.ReadUint(); break;
				case 5: playerName = _input.ReadString(); break;
				case 6: playerFlag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			if (!string.IsNullOrEmpty(allianceName)) _output.Write(2, allianceName);
			if (!string.IsNullOrEmpty(clide)) _output.Write(3, clide);
			if (status != 0) _output.Write(4, (uint)status);
			if (!string.IsNullOrEmpty(playerName)) _output.Write(5, playerName);
			_output.Write(6, playerFlag);
		}
	}
}
