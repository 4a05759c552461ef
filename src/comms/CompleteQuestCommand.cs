/*
 * Completes a quest and claims all its rewards, updating local state while the request is built.
 * Execute reports analytics, records the completion with the server time and awards the
 * achievement. It then applies each reward and sends the quest id with one claim entry per reward.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

namespace comms {
	public class CompleteQuestCommand : WolfServiceCommand {

		private QuestTemplate template;

		public CompleteQuestCommand() {} // for reflection

		protected override void Execute(WolfServiceReq req) {
			var profile = Session.Instance.Profile;
			// Progress is read before AddCompletedQuest, so the analytics event reports the status
			// as it was before completion.
			QuestStatus questStatus = profile.Quests.GetQuestStatus(template);

			Analytics.TrackEvent("ig.quest.collect", new Dictionary<string, string> {
				{"ig_item_group", Config.Shared.GetQuestById(template.id).upgradePath},
				{"ig_item", template.id},
				{"ig_progress", questStatus.GetPercentageProgress().ToString()}
			});

			profile.Quests.AddCompletedQuest(new CompletedQuestTO{
				id = template.id,
				completedTime = ServerTime.Instance.GetCurrentTimeLong()
			});

			WolfSocial.AwardAchievement(template);
			req.completeQuest = new ReqCompleteQuest() {
				questId = template.id
			};

			List<ClaimRewardTO> claimRewardTOs = new List<ClaimRewardTO>();
			foreach (BaseReward reward in template.rewards) {
				var claimReward = new ClaimRewardTO();
				claimRewardTOs.Add(claimReward);
				claimReward.rewardTemplate = reward;
				
				UserRecords.RewardResults rewardResults = Session.Instance.Profile.Records.ApplyReward(reward, Session.Instance.Profile.Inventory);
				// Claim data is attached only for rewards whose result names a building id above
				// zero.
				if (rewardResults.buildingId > 0) {
					claimReward.claimData = rewardResults.PopulateToTO();
				}
			}

			req.completeQuest.claimRewards = claimRewardTOs.ToArray();
		}

		public static void CreateAndEnqueue(QuestTemplate template) {
			var command = new CompleteQuestCommand { template = template };
			Session.Instance.Network.Enqueue(command);
		}
	}
}
