/*
 * Decodes and encodes the single status of a membership request as an unsigned number under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of asking to join an alliance.</summary>
	public class RespRequestMembership : RakshaItem
	{
		public enum RequestMembershipStatus { Unknown, Ok, Full, Closed }
		public RequestMembershipStatus status;

		public RespRequestMembership() {}
		public RespRequestMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (RequestMembershipStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Unknown is 0 and is not written. A reader that finds no key 1 keeps the default, so
			// Unknown comes back as Unknown after a round trip.
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
