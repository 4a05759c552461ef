/*
 * Starts a campaign battle. StartCoroutine shows the battle stone dialog and waits until it has
 * finished or been destroyed. It then queues the start request, which marks the node as started
 * when executed, and loads the battle world.
 */
using com.torvinex.wolf.commands;

using UnityEngine;

namespace comms
{
	public class StartCampaignCommand : WolfServiceCommand
	{
		private PlayerCampaignNode campaignNode;

		protected override void Execute(WolfServiceReq req)
		{
			campaignNode.Started = true;
			
			req.startCampaignBattle = new ReqStartCampaignBattle
			{
				campaignGroupId = campaignNode.Group.GroupTemplate.id,
				campaignNodeId = campaignNode.NodeTemplate.id
			};
		}

		public static Coroutine StartCoroutine(PlayerCampaignNode campaignNode)
		{
			return Session.Instance.StartCoroutine(StartCampaignTask(campaignNode));
		}

		private static System.Collections.IEnumerator StartCampaignTask(PlayerCampaignNode campaignNode)
		{
			BattleStoneUsedDialog dialog = BattleStoneUsedDialog.Show();
			while (dialog && !dialog.HasFinished)
			{
				yield return null;
			}
			LoadCampaign(campaignNode);
		}
		
		private static void LoadCampaign(PlayerCampaignNode campaignNode)
		{
			// Send start request.
			var command = new StartCampaignCommand();
			command.campaignNode = campaignNode;
			Session.Instance.Network.Enqueue(command);
			
			// Setup World.
			CampaignWorldSetup setup = new CampaignWorldSetup(campaignNode.NodeTemplate.campaignLevel, campaignNode);
			
			// Raidable gold is the level's loot minus what was already raided from this node; with
			// 1000 gold loot and 300 raided, 700 gold is spread over the layout.
			StoredResources response = new StoredResources();
			response.Add(campaignNode.NodeTemplate.campaignLevel.loot);
			response.Spend(campaignNode.Raided);
			setup.Raidable = ResourceDistributionUtils.CreateDistributedRaidable(setup.Layout, response.Get(ResourceType.Gold));
			
			Session.Instance.Scenes.GoToWorld(setup);
		}
	}
}
