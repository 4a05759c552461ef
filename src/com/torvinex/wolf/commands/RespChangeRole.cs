/*
 * Sends a role change status as an unsigned number under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of a role change.</summary>
	public class RespChangeRole : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, Ok is 1 and NotAllowed is 2. A status of 0 is left out and reads back as
		/// Unknown.
		/// </summary>
		public enum ChangeStatus { Unknown, Ok, NotAllowed }
		public ChangeStatus status;

		public RespChangeRole() {}
		public RespChangeRole(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (ChangeStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
