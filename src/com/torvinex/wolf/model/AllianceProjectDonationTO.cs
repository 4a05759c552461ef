/*
 * Moves one member's donation record through the proto stream. Write sends only non-empty and
 * non-zero fields, so missing keys leave a new instance at its defaults.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>What one member has donated to a project, and when they may donate again.</summary>
	public class AllianceProjectDonationTO : RakshaItem
	{
		public string clide;
		public int donated;
		public long cooldownTimestamp;

		public AllianceProjectDonationTO() {}
		public AllianceProjectDonationTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: donated = _input.ReadIntZ(); break;
				case 3: cooldownTimestamp = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (donated != 0) _output.WriteZ(2, donated);
			// A cooldown of 0 is not sent, so a reader sees no key 3 and keeps 0.
			if (cooldownTimestamp != 0) _output.WriteZ(3, cooldownTimestamp);
		}
	}
}
