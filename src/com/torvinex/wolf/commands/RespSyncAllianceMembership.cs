/*
 * Carries the player's alliance role as a string under key 1. Null and empty are both left out, so
 * either one reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The player's alliance role.</summary>
	public class RespSyncAllianceMembership : RakshaItem
	{
		public string role;

		public RespSyncAllianceMembership() {}
		public RespSyncAllianceMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: role = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(role)) _output.Write(1, role);
		}
	}
}
