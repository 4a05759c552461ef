/*
 * Sends a donation status as an unsigned number under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of a troop donation.</summary>
	public class RespDonateTroop : RakshaItem
	{
		/// <summary>
		/// Numbered Unknown 0, Ok 1 and Failed 2. Only a nonzero status is written, so a reader
		/// sees Unknown when key 1 is absent.
		/// </summary>
		public enum DonateStatus { Unknown, Ok, Failed }
		public DonateStatus status;

		public RespDonateTroop() {}
		public RespDonateTroop(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (DonateStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
