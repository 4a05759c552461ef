using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	/// <summary>
	/// Claims a reward the server granted (shown by RewardDialog), by its id. Stash-mode rewards
	/// (chests, boosters, materials, a chest's currency) go into the inventory as they are; the others
	/// are applied to the profile at once, and the claim carries their data (for example where a
	/// rewarded building went). The server does the same on its side.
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
			req.claimReward = new ReqClaimReward { rewardId = reward.id };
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
			req.claimReward.data = results.PopulateToTO();
		}
	}
}
