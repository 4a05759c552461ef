/*
 * Saves a finished campaign battle. CreateAndEnqueue queues the command and asks the network to
 * flush at once. Execute marks the node completed on a win, credits stolen resources to the node
 * and the profile, spends boosts, builds a battle log tagged with the campaign group and node ids,
 * and sends the PvE analytics. HandleResponse then moves the director from Saving to Saved.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using com.torvinex.wolf.liveconfig;
using UnityEngine;


namespace comms
{
	public class SaveCampaignCommand : WolfServiceCommand
	{
		private PlayerCampaignNode campaignNode;
		private TileWorld world;

		public SaveCampaignCommand() {}
				
		public static void CreateAndEnqueue(PlayerCampaignNode campaignNode, TileWorld world)
		{
			SaveCampaignCommand cmd = new SaveCampaignCommand()
			{
				campaignNode = campaignNode,
				world = world
			};
			Session.Instance.Network.Enqueue(cmd);
			// Do not wait, because the reward may be a LostItem crate.
			Session.Instance.Network.FlushASAP();
		}

		protected override void Execute(com.torvinex.wolf.commands.WolfServiceReq req)
		{
			UserProfile profile = Session.Instance.Profile;
			WorldSetup setup = world.Setup;

			//Set battle as saving in Director
			BattleDirector director = world.FindComponent<BattleDirector>();
			director.SaveState = BattleSaveState.Saving;

			// Get winning resources
			if( director.AttackerWon ) {
				// Completed is only ever set to true here; a loss leaves its earlier value.
				campaignNode.Completed = true;
			}
			// Stolen resources go both to the node's Raided total and to the player, win or lose.
			director.StolenResources.AddTo(campaignNode.Raided);

			director.StolenResources.AddTo(profile.Resources);

			profile.Inventory.SpendBoosts(world.AttackerState.BoostsUsed);

			BattleResultTO result = setup.PopulateToBattleResult( world );
			// The log is tagged with the group template and node template ids.
			result.campaignGroupId = campaignNode.Group.GroupTemplate.id;
			result.campaignNodeId = campaignNode.NodeTemplate.id;
			req.saveCampaignBattle = new ReqSaveCampaignBattle() {
				battleLog = result
			};

			RecordAnalytics( director );
		}
		
		private void RecordAnalytics( BattleDirector director )
		{
			// Tracking - pve.victory / pve.lost
			string analyticName = director.AttackerWon ? "pve.victory" : "pve.lost";

			// Stolen resources				'ig.collect'
			foreach( Resource resource in director.StolenResources.GetList() ) {
				int amount = resource.amount;
				if( amount != 0 ) {
					Analytics.TrackEvent( "ig.collect", new Dictionary<string, string> {
						{ "pv_sequence", 			campaignNode.NodeTemplate.id },
						{ "ig_item_currency_type", 	resource.type.ToString() },
						{ "ig_item_quantity", 		amount.ToString() },
						{ "ig_item_group", 			"battle" },
					});
				}
			}
				
			// The same data is sent with the victory or loss event and again with pve.retreat when
			// the player retreated.
			Dictionary<string, string> extraData = new Dictionary<string, string> {
				{ "pv_sequence", 			campaignNode.NodeTemplate.id },
				{ "pv_titan", 				world.Setup.TitanGiven != null ? "titan-" + world.Setup.TitanGiven.id + "-" + world.Setup.TitanLevel : "NULL" },
				{ "pv_battle_duration", 	director.TimeSinceStart.ToString() },
				{ "pv_damage", 				director.DestructionDone.ToString() },
				{ "pv_defender_castle_level", world.DefensiveOwner.CastleLevel.ToString() },
				{ "ig_item_group", 			"battle" },
			};

			Analytics.TrackEvent( analyticName, extraData );
			
			if( director.UserRetreated ) {
				Analytics.TrackEvent( "pve.retreat", extraData );
			}
		}

		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

			//Set Battle as saved
			BattleDirector director = world.FindComponent<BattleDirector>();
			// Unlike the PvP save, the reply is not stored on the director; only the state
			// changes.
			director.SaveState = BattleSaveState.Saved;
		}
	}
}
