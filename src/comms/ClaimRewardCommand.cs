using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	/// <summary>
	/// Claims a reward the server granted (shown by RewardDialog). Stash-mode rewards (chests,
	/// boosters) go into the inventory as they are; the others are applied to the profile at once and
	/// consumed on the server with the claim data (for example where a rewarded building went).
	/// </summary>
	public class ClaimRewardCommand : WolfServiceCommand
	{
		private UserProfile profile;
		private RewardTO reward;

		public ClaimRewardCommand() {}	// for reflection

		public static ClaimRewardCommand CreateAndEnqueue(UserProfile profile, RewardTO reward)
		{
			var command = new ClaimRewardCommand { profile = profile, reward = reward };
			Session.Instance.Network.Enqueue(command);
			return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
			BaseReward template = reward.rewardTemplate;
			if (template == null)
			{
				return;
			}
			if (RewardDialog.GetRewardClaimMode(template) == RewardDialog.RewardClaimMode.Stash)
			{
				profile.Inventory.Add(template);
				return;
			}
			UserRecords.RewardResults results = profile.Records.ApplyReward(template, profile.Inventory);
			req.type = ReqRepType.ConsumeInventory;
			req.consumeInventory = new ReqConsumeInventory { reward = template, data = results.PopulateToTO() };
		}
	}
}
