/*
 * Handles a reward granted by the server. OnAdded records each reward id once in the profile's
 * recent rewards, then acts only on unclaimed rewards that have a template. Chests open a chest
 * dialog, video ad rewards are claimed silently and reported back, and other rewards are either
 * claimed silently or shown in a reward dialog according to ShouldClaimSilently.
 */
using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class RewardNotification : NotificationBase
{
	private RewardTO reward;

	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.reward = notificationTo.reward;
	}

	public override void OnAdded(NotificationPeriod period)
	{
		base.OnAdded(period);
		
		// Workaround for duplicate reward notifications
		if (Profile.Records.RecentRewards.Exists(to => to.id == this.reward.id))
		{
			return;
		}
		// The reward is recorded before any handling and in every period, so a later TO with the
		// same id returns early.
		Profile.Records.RecentRewards.Add(this.reward);
		
		// Rewards that are already claimed or have no template are recorded but not acted on.
		if (!this.reward.claimed && this.reward.rewardTemplate != null)
		{
			switch (this.reward.rewardTemplate.sourceType)
			{
				case RewardSourceType.Chest:
					string autoOpenClientChestId = BoostPurchaseDialog.GetAutoOpenClientChestId();
					// A chest that matches the auto-open chest id opens at once; other chests wait
					// on the non-battle queue.
					if (!string.IsNullOrEmpty(autoOpenClientChestId) 
						&& this.reward.rewardTemplate.sourceId == autoOpenClientChestId)
					{
						ChestDialog.Show(this.reward);
					}
					else
					{
						Session.Instance.Queues.QueueNonBattle(()=> {
							ChestDialog.Show(this.reward);
						});
					}
					break;
				case RewardSourceType.VideoAd:
					// Video ad rewards are always claimed silently, then reported as claimed to
					// the video ad service.
					if (reward != null)
						HandleReward(reward, true);
					Session.Instance.VideoAds.RewardClaimed(true, reward);
					break;
				case RewardSourceType.WatchCraft:
					HandleReward(this.reward);
					Session.Instance.WatchAccessory.Invalidate(1.0f);
					break;
				default:
					HandleReward(this.reward);
					break;
			}
		}
	}

    private void HandleReward(RewardTO reward, bool forceSilent = false)
    {
        // A silent claim enqueues a claim command for the session's profile; any other reward goes
        // to the reward dialog queue.
        if (forceSilent || this.ShouldClaimSilently(reward.rewardTemplate))
		{
			Debug.Log("Claiming " + reward.id + " silently.");
			comms.ClaimRewardCommand.CreateAndEnqueue(Session.Instance.Profile, reward);
		}
		else
		{
            RewardDialog.Enqueue(reward);
		}
    }

	private bool ShouldClaimSilently(BaseReward rewardTemplate)
	{
		// League level rewards and troop donation rewards are claimed without a dialog.
		return rewardTemplate != null &&
			(rewardTemplate is LeagueLevelReward ||
			rewardTemplate.sourceType == RewardSourceType.TroopDonation);
	}
}
