/*
 * Pairs a reward with its claim data for the keyed stream: the reward is built by
 * BaseReward.ReadAndCreate, and Write passes both fields to the output with no default check.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A claimed reward, with where a rewarded building was placed.</summary>
	public class ClaimRewardTO : RakshaItem
	{
		public BaseReward rewardTemplate;
		public RewardClaimDataTO claimData;

		public ClaimRewardTO() {}
		public ClaimRewardTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: rewardTemplate = BaseReward.ReadAndCreate(_input); break;
				case 2: claimData = (RewardClaimDataTO)_input.ReadObject(typeof(RewardClaimDataTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, rewardTemplate);
			_output.Write(2, claimData);
		}
	}
}
