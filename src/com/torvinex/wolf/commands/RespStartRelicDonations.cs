/*
 * Carries only the StartStatus of starting relic donations, as an unsigned number under key 1 that
 * is left out when it is 0.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of starting relic donations.</summary>
	public class RespStartRelicDonations : RakshaItem
	{
		public StartStatus status;

		public RespStartRelicDonations() {}
		public RespStartRelicDonations(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (StartStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
