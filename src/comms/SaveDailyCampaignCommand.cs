/*
 * Applies the outcome of a finished daily campaign battle to the local profile and sends it to the
 * server as a save request. CreateAndEnqueue stores the world and campaign id, queues the command
 * and asks the network for an early flush. Execute then reads the battle director, moves loot,
 * rewards, stats, boosts and donated troops into the profile, builds the battle log, and caches
 * before-and-after points event scores on the director. The director's SaveState is set to Saving
 * in Execute and to Saved in HandleResponse, so code watching it can tell whether the server has
 * answered the save.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using Raksha.Common;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;
using System.Collections.Generic;

namespace comms
{
	public class SaveDailyCampaignCommand : WolfServiceCommand
	{
		/// <summary>
		/// World the battle took place in; Execute and HandleResponse both find the BattleDirector
		/// through it, so it must still hold that component when the response arrives.
		/// </summary>
		private TileWorld world;
		private string dailyCampaignId;

		public static void CreateAndEnqueue(TileWorld world, string dailyCampaignId)
		{
			var command = new SaveDailyCampaignCommand();
			command.world = world;
			command.dailyCampaignId = dailyCampaignId;
			Session.Instance.Network.Enqueue(command);
			Session.Instance.Network.FlushASAP();
		}

		protected override void Execute(WolfServiceReq req)
		{
			var profile = Session.Instance.Profile;

			// The cast requires the world to have a PVPWorldSetup; any other setup type throws
			// InvalidCastException here.
			var setup = (PVPWorldSetup) world.Setup;
			var director = world.FindComponent<BattleDirector>();
			director.SaveState = BattleSaveState.Saving;

			// This timestamp decides which points events count as active and is also the time the
			// event scores below are recorded at.
			long battleTimeStamp = director.GetBattleTimeStamp();

			// Cache points event scores
			Dictionary<string, int[]> preCachedPointsEventScores = new Dictionary<string, int[]>();
			PointsEvent[] events = PointsEventExtension.GetAllActiveEvents(battleTimeStamp);
			foreach (PointsEvent e in events)
			{
				// Slot 0 keeps the score read before any of the changes below and slot 1 is
				// overwritten with the score read after them, so a score of 120 before and 150
				// after leaves {120, 150}.
				int score = PointsEventExtension.GetCurrentScore(e);
				preCachedPointsEventScores[e.id] = new int[] { score, score }; // Using size 2 array so we can update the score.
			}

			// Update profile quest tileset progress.
			// NOTE: We can't cache the daily campaign data in the director, since this method is called in the merge, at which point in time the director is already destroyed.
			DailyCampaignInfoTO dailyCampaignData = profile.Info.DailyCampaign;
			// Only gold is recorded as raided from the node, and it is appended to entries from
			// earlier attempts on that node; a win below replaces the whole array with an empty
			// one.
			Resource raidedFromCurrentNode = ConfigUtils.CreateResource(ResourceType.Gold, director.StolenResources.Get(ResourceType.Gold));
			ArrayUtils.AddToArray(ref dailyCampaignData.raidedFromCurrentNode, raidedFromCurrentNode);

			// Loot.
			director.StolenResources.AddTo(profile.Resources);

			int eventResource1Earned = 0;
			if (director.AttackerWon)
			{
				// A win moves to the next node; with a complete count of 5, node 4 becomes 5 and
				// completed turns true, while a loss leaves the node and the completed flag
				// unchanged.
				dailyCampaignData.currentNodeId++;
				dailyCampaignData.completed = dailyCampaignData.currentNodeId >= DailyCampaignUtils.GetCompleteCount();

				dailyCampaignData.raidedFromCurrentNode = new Resource[0];

				world.Setup.Rewards.WinningResources.AddTo(profile.Resources);
				// EventResource1 from the fixed win reward starts the earned total; bonus
				// resources add to it below, so a loss can still earn some through bonuses.
				eventResource1Earned = world.Setup.Rewards.WinningResources.Get(ResourceType.EventResource1);
			}

			// Stats.
			EventScores eventScores = Session.Instance.EventScores;

			profile.Stats.AddStat("gold-raided", director.StolenResources.Get(ResourceType.Gold));
			eventScores.AddScore("gold-raided", battleTimeStamp, director.StolenResources.Get(ResourceType.Gold));

			// Regular boosts.
			profile.Inventory.SpendBoosts(world.AttackerState.BoostsUsed);

			BattleResultTO battleResult = setup.PopulateToBattleResult (world);
			// Bonus resources may be null; when present they go to the profile and any
			// EventResource1 entries add to the total, so a win reward of 10 plus bonus entries of
			// 5 and 3 records 18.
			if (battleResult.bonusResources != null)
			{
				// Give bonus resources to the attacker
				profile.Resources.Add(battleResult.bonusResources);

				foreach (Resource res in battleResult.bonusResources)
				{
					if (res.type == ResourceType.EventResource1)
					{
						eventResource1Earned += res.amount;
					}
				}
			}
			
			profile.Stats.AddStat("eventresource1-earned", eventResource1Earned);
			eventScores.AddScore("eventresource1-earned", battleTimeStamp, eventResource1Earned);
			
			battleResult.dailyCampaignId = dailyCampaignId;

			// DC donation troops will only be spent if donate button is clicked in report dialog and the user verifies.
			if (ConfigUtils.Resolve (Config.Features.dailyCampaignDonateTroopFix, false))
			{
				// Only the first squad with donations is checked, and its troops are spent only
				// when the replay inputs contain a deploy of that squad's id; a donated squad that
				// was never deployed keeps its troops.
				var donationSquad = world.AttackerState.SquadsGiven.Find (s => { return s.Donations != null && s.Donations.Count > 0; });
				if (donationSquad != null)
				{
					bool deployed = System.Array.Exists (battleResult.replay.inputs, (i) => { return i.deploySquad != null && i.deploySquad.squardId == donationSquad.Id; });
					if (deployed)
					{
						profile.DonatedTroops.SpendReceivedTroop (donationSquad.Donations);
					}
				}
			}

			req.saveDailyCampaignBattle = new ReqSaveDailyCampaignBattle
			{
				battleLog = battleResult
			};

			// Update cached points event scores so that that defence log animations can be displayed while waiting for server respond
			foreach (PointsEvent e in events)
			{
				int score = PointsEventExtension.GetCurrentScore(e);
				int[] currentScore = preCachedPointsEventScores[e.id];
				currentScore[1] = score;
			}
			
			// Every key looked up in the loop above exists, because the same events array built
			// the dictionary.
			director.SetCachedPointsEventScores(preCachedPointsEventScores);

			RecordAnalytics(director, dailyCampaignId, battleResult);
		}

		/// <summary>
		/// Sends one collect event per non-zero reward resource, then a victory or loss event, and
		/// also a retreat event when the player retreated.
		/// </summary>
		private void RecordAnalytics(BattleDirector director, string dailyCampaignId, BattleResultTO battleResult)
		{
			// Track battle result
			string eventName = "";
			if (director.AttackerWon)
			{
				eventName = Analytics.RetentionMetrics.DC_VICTORY;
			}
			else
			{
				eventName = Analytics.RetentionMetrics.DC_LOST;
			}

			// The reward total is the stolen loot, plus the fixed win reward only on a win, plus
			// any non-empty bonus resources.
			StoredResources summedResources = new StoredResources();
			director.StolenResources.AddTo(summedResources);
			
			if (director.AttackerWon)
			{
				director.World.Setup.Rewards.WinningResources.AddTo(summedResources);
			}
			
			if (battleResult.bonusResources != null && battleResult.bonusResources.Length > 0)
			{
				summedResources.Add(battleResult.bonusResources);
			}
			
			List<Resource> rewardResources = summedResources.GetList();
			
			foreach (Resource rwd in rewardResources)
			{
				int amount = rwd.amount;
				// Zero amounts are skipped so no empty collect events are sent.
				if (amount != 0)
				{
					// Track in game collect
					string collectEventName = Analytics.RetentionMetrics.IG_COLLECT;
					Dictionary<string, string> igCollectEventDict = new Dictionary<string, string>();
					igCollectEventDict.Add(Analytics.RetentionMetrics.PV_SEQUENCE, dailyCampaignId);
					igCollectEventDict.Add(Analytics.RetentionMetrics.IG_ITEM_CURRENCY_TYPE, rwd.type.ToString());
					igCollectEventDict.Add(Analytics.RetentionMetrics.IG_ITEM_QUANTITY, amount.ToString());
					igCollectEventDict.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_BATTLE);
					Analytics.TrackEvent (collectEventName, igCollectEventDict);
				}
			}
			
			// Track mission end
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add(Analytics.RetentionMetrics.PV_SEQUENCE, dailyCampaignId);
			// The titan entry is "titan-<id>-<level>" when a titan was given and the literal NULL
			// otherwise.
			dict.Add(Analytics.RetentionMetrics.PV_TITAN, world.Setup.TitanGiven != null ? "titan-" + world.Setup.TitanGiven.id + "-" + world.Setup.TitanLevel : "NULL");
			dict.Add(Analytics.RetentionMetrics.PV_BATTLE_DURATION, director.TimeSinceStart.ToString());
			dict.Add(Analytics.RetentionMetrics.PV_DAMAGE, director.DestructionDone.ToString());
			dict.Add(Analytics.RetentionMetrics.PV_DEFENDER_CASTLE_LEVEL, world.DefensiveOwner.CastleLevel.ToString());
			dict.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_BATTLE);
			Analytics.TrackEvent (eventName, dict);
			
			if (director.UserRetreated)
			{
				// The retreat event reuses the parameters of the victory or loss event, so a
				// retreat sends two events.
				Analytics.TrackEvent (Analytics.RetentionMetrics.DC_RETREAT, dict);
			}
		}

		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

			// The director is looked up again because only the world is stored on the command.
			var dir = world.FindComponent<BattleDirector>();
			dir.SaveState = BattleSaveState.Saved;
		}
	}
}
