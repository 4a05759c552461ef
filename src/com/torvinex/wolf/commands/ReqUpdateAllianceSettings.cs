/*
 * Sends alliance settings: a membership type under key 1 and two text fields, motd and moto, under
 * keys 2 and 3.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves the alliance's type, message of the day and motto.</summary>
	public class ReqUpdateAllianceSettings : RakshaItem
	{
		public AllianceMembershipType type;
		public string motd;
		public string moto;

		public ReqUpdateAllianceSettings() {}
		public ReqUpdateAllianceSettings(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The type is read as an unsigned number and cast to AllianceMembershipType with
				// no range check.
				case 1: type = (AllianceMembershipType)_input.ReadUint(); break;
				case 2: motd = _input.ReadString(); break;
				case 3: moto = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A type of 0 is not sent, so it reads back as the default 0.
			if (type != 0) _output.Write(1, (uint)type);
			if (!string.IsNullOrEmpty(motd)) _output.Write(2, motd);
			if (!string.IsNullOrEmpty(moto)) _output.Write(3, moto);
		}
	}
}
