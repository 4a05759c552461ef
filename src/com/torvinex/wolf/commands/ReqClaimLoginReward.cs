/*
 * Carries one claim time as a long under key 1, read with ReadLongZ and written with WriteZ. A
 * time of 0 is not written and reads back as 0.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Claims the login reward of the day.</summary>
	public class ReqClaimLoginReward : RakshaItem
	{
		public long claimTime;

		public ReqClaimLoginReward() {}
		public ReqClaimLoginReward(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: claimTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (claimTime != 0) _output.WriteZ(1, claimTime);
		}
	}
}
