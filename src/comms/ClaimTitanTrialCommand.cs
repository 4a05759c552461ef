/*
 * Claims one reward threshold of a titan trial and applies the reward locally while building the
 * request. Execute sends the trial id, the threshold and a single claim entry, then marks the
 * threshold as claimed in the local quest state before any reply.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

namespace comms {
	public class ClaimTitanTrialCommand : WolfServiceCommand {

		private TitanTrial titanTrialTemplate;
		private TitanTrialReward titanTrialReward;

		public ClaimTitanTrialCommand() {}

		public static ClaimTitanTrialCommand CreateAndEnqueue (TitanTrial template, TitanTrialReward reward) {
			ClaimTitanTrialCommand cmd = new ClaimTitanTrialCommand { titanTrialTemplate = template, titanTrialReward = reward };
			Session.Instance.Network.Enqueue(cmd);
			return cmd;
		}

		protected override void Execute(WolfServiceReq req){
			ReqClaimTitanTrial trialReq = new ReqClaimTitanTrial();
			trialReq.trialId = titanTrialTemplate.id;
			trialReq.rewardThresholdAmount = titanTrialReward.threshold;

			ClaimRewardTO claimReward = new ClaimRewardTO();
			BaseReward reward = titanTrialReward.reward;
			claimReward.rewardTemplate = reward;

			UserInventory inventory = Session.Instance.Profile.Inventory;
			RewardDialog.RewardClaimMode claimMode = RewardDialog.GetRewardClaimMode(reward);
			// Stash-mode rewards go into the inventory and carry no claim data. Other rewards are
			// applied through the records, and get claim data only when the result names a
			// building id above zero.
			if (claimMode == RewardDialog.RewardClaimMode.Stash) {
				inventory.Add(reward);
			} else {
				UserRecords.RewardResults rewardResults = Session.Instance.Profile.Records.ApplyReward(reward, inventory);
				
				if (rewardResults.buildingId > 0) {
					claimReward.claimData = rewardResults.PopulateToTO();
				}
			}

			trialReq.claimRewards = new ClaimRewardTO[] { claimReward };
			req.claimTitanTrial = trialReq;

			//Predictively claim the reward, anticipating the server response
			Session.Instance.Profile.Quests.SetTitanTrialClaimedThreshold(titanTrialTemplate.id, titanTrialReward.threshold);
		}
	}
}
