using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Claims a reward the server granted, by its id, with where a rewarded building went.</summary>
	public class ReqClaimReward : RakshaItem
	{
		public string rewardId;
		public RewardClaimDataTO data;

		public ReqClaimReward() {}
		public ReqClaimReward(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: rewardId = _input.ReadString(); break;
				case 2: data = (RewardClaimDataTO)_input.ReadObject(typeof(RewardClaimDataTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(rewardId)) _output.Write(1, rewardId);
			_output.Write(2, data);
		}
	}
}
