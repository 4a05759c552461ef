/*
 * Claims against a trial with three keyed fields: a trial id, a float threshold amount, and an
 * array of ClaimRewardTO entries read in one ReadObjects call.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Claims a titan trial reward threshold.</summary>
	public class ReqClaimTitanTrial : RakshaItem
	{
		public string trialId;
		public float rewardThresholdAmount;
		/// <summary>
		/// Empty by default, so a claim with no reward entries writes no key 3.
		/// </summary>
		public ClaimRewardTO[] claimRewards = new ClaimRewardTO[0];

		public ReqClaimTitanTrial() {}
		public ReqClaimTitanTrial(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: trialId = _input.ReadString(); break;
				case 2: rewardThresholdAmount = _input.ReadFloat(); break;
				case 3: claimRewards = (ClaimRewardTO[])_input.ReadObjects(typeof(ClaimRewardTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(trialId)) _output.Write(1, trialId);
			// The float is compared exactly with 0, so only a zero threshold is left out; a
			// threshold of 0.5 is written as key 2.
			if (rewardThresholdAmount != 0) _output.Write(2, rewardThresholdAmount);
			if (claimRewards != null && claimRewards.Length > 0) _output.Write(3, claimRewards);
		}
	}
}
