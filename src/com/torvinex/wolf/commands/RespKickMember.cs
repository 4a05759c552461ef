/*
 * Sends the kick outcome as an unsigned number under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of removing a member.</summary>
	public class RespKickMember : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, Ok is 1 and NotAllowed is 2. Unknown is never written, and a missing key
		/// reads as Unknown.
		/// </summary>
		public enum KickStatus { Unknown, Ok, NotAllowed }
		public KickStatus status;

		public RespKickMember() {}
		public RespKickMember(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (KickStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
