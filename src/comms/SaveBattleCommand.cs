/*
 * Saves a finished PvP battle. CreateAndEnqueue queues the command and asks the network to flush
 * at once. Execute then applies the outcome to the local profile (resources, boosts, streak,
 * stats, event scores, war node progress and donated troops), builds the battle-result request and
 * sends several analytics events. It also prepares a summary event, which HandleResponse adds
 * arena fields to and sends. Execute must run before HandleResponse because it fills the analytic
 * fields, and the director's save state goes from Saving to Saved across the two.
 */
using System.Collections.Generic;
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

namespace comms
{
	public class SaveBattleCommand : WolfServiceCommand
	{
		protected UserProfile profile;
		protected TileWorld world;
		protected int castleLevel;
		/// <summary>
		/// The analytic name, parameters and arena flag are set in Execute and read in
		/// HandleResponse.
		/// </summary>
		private string 	pvpAnalyticName;
		private Dictionary<string, string> pvpAnalyticParams;
		private bool	isArenaSeason = false;

		public SaveBattleCommand() {}
				
		public static void CreateAndEnqueue(UserProfile profile, TileWorld world, int castleLevel)
		{
			SaveBattleCommand cmd = new SaveBattleCommand()
			{
				profile 	= profile,
				world		= world,
				castleLevel = castleLevel,
			};
			Session.Instance.Network.Enqueue(cmd);
			// Do not wait, because the reward may be a LostItem crate.
			Session.Instance.Network.FlushASAP();
		}

		protected override void Execute(com.torvinex.wolf.commands.WolfServiceReq req)
		{
			// The rest of Execute reads setup's PvP members directly, so the world is expected to
			// carry a PVPWorldSetup.
			PVPWorldSetup setup = world.Setup as PVPWorldSetup;

			//Set battle as saving in Director
			BattleDirector director = world.FindComponent<BattleDirector>();
			director.SaveState = BattleSaveState.Saving;
			//Set points event scores
			long 	timeStamp = director.GetBattleTimeStamp();
			// Each active event id maps to a pair {before, after}; both slots start at the current
			// score, and the second slot is overwritten with the post-battle score near the end.
			var		eventScores = new Dictionary<string, int[]>(); //tuple
			var 	activeEvents = PointsEventExtension.GetAllActiveEvents( timeStamp );
			foreach( var pe in activeEvents ) {
				int s = pe.GetCurrentScore();
				eventScores[ pe.id ] = new int[2]{ s, s };
			}

			// Update battle stats
			BattleSetupRewards rewards = world.Setup.Rewards;
			// The streak is captured before it changes; every analytics event below reports this
			// old value as pv_sequence.
			int oldStreak = profile.Records.BattleStreak;
			// Stolen resources go to the player whether the attack was won or lost.
			director.StolenResources.AddTo(profile.Resources);
			profile.Inventory.SpendBoosts(world.AttackerState.BoostsUsed);

			EventScores sessionScores = Session.Instance.EventScores;
			profile.Stats.AddStat("gold-raided", director.StolenResources.Get(ResourceType.Gold));
			sessionScores.AddScore("gold-raided", timeStamp, director.StolenResources.Get(ResourceType.Gold));

			List<Resource> rewardResources = null;
			if( director.AttackerWon ) {
				rewardResources = rewards.WinningResources.GetList();
				// Streak, best streak and offence-won change only for battles that advance the PvP
				// stage. Example: streak 4 becomes 5, and a stored best of 4 is raised to 5.
				if( setup.AdvancePvpBattleStage ) {
					profile.Records.BattleStreak++;

					// Check for new best streak.
					int newStreak = profile.Records.BattleStreak;
					int oldBestStreak = profile.Stats.GetStat("battle-best-streak");
					if( oldBestStreak < newStreak ) {
						profile.Stats.SetStat("battle-best-streak", newStreak);
					}
					// Update any matching event scores
					foreach( var pe in activeEvents ) {
						// Only events tracking battle-best-streak are touched, and only raised
						// when the new streak beats their current score.
						if( pe.statId=="battle-best-streak" ) {
							int ps = pe.GetCurrentScore();
							if( ps < newStreak )
								sessionScores.SetScoreForEvent( pe, newStreak );
						}
					}

					profile.Stats.AddStat("offence-won", 1);
					sessionScores.AddScore( "offence-won", timeStamp, 1 );
				}

				// Titan level - PvP Offence Won
				if( setup.TitanGiven != null ) {
					// don't track for placebo
					int titanLevel = profile.Titans.GetTitanLevel(setup.TitanGiven);
					// A titan level of 0 skips titan win tracking and the star check.
					if( titanLevel > 0 ) {
						TitanUtils.AddOffenceWon( setup.TitanGiven );
						// check for titan level-up
						TitanUtils.TryIncreaseStars( setup.TitanGiven );
					}
				}
			} else {
				rewardResources = rewards.LosingResources.GetList();
				if( setup.AdvancePvpBattleStage ) {
					// A loss resets the streak to 0 only when the battle advances the stage.
					profile.Records.BattleStreak = 0;
				}
			}
			// Winning or losing rewards are both credited here; the list is reused below for
			// analytics.
			profile.Resources.Add( rewardResources );

			// Record war node progress
			if( setup.IsWar && setup.ContestType == ContestType.RelicWar && !string.IsNullOrEmpty( setup.ContestNodeId ) ) {
				WarContestStage warStage = Session.Instance.Contests.GetWarStage( ContestType.RelicWar );
				if( warStage != null ) {
					// The node's state follows the result, its attempts count goes up by one, and
					// the given titan's id is appended only if it is not already listed.
					WarNodeProgressTO nodeProgress = warStage.GetPlayerWarNodeProgressAtNode( setup.ContestNodeId, profile.Clide, true );
					nodeProgress.state = director.AttackerWon ? WarNodeState.Won : WarNodeState.Lost;
					nodeProgress.attempts++;
					List<string> usedTitanIds = new List<string>( nodeProgress.usedTitanIds );
					if( setup.TitanGiven != null && !usedTitanIds.Contains( setup.TitanGiven.id ) ) {
						usedTitanIds.Add( setup.TitanGiven.id );
						nodeProgress.usedTitanIds = usedTitanIds.ToArray();
					} else if( setup.TitanGiven != null ) {
						Logger.InfoCh( "contests", "Titan " + setup.TitanGiven.id + " already used on node" );
					}
				}
			}

			// Contest label: wars are RelicWar or KingdomLeague; guardian battles are Arena Season
			// while a visible season is active, else Guardian Mode; other battles are
			// PersonalTournament while fights remain, else PvP.
			string contestType = "PvP";
			if( setup.IsWar ) {
				if( setup.ContestType == ContestType.RelicWar ) {
					contestType = "RelicWar";
				} else {
					contestType = "KingdomLeague";
				}
			} else if( setup.GetBattleType() == BattleType.BTGuardian ) {
				PointsEvent season = profile.GuardianMode.FindVisibleSeason();
				if( season != null && season.IsActive( ServerTime.NowMs ) ) {
					isArenaSeason = true;
					contestType = "Arena Season";
				} else {
					contestType = "Guardian Mode";
				}
			} else {
				PTProgressItemTO tournamentProgress = profile.Contests.PersonalTournament.FindPlayerProgress( profile.Clide );
				if( tournamentProgress != null && tournamentProgress.fightsRemaining > 0 ) {
					contestType = "PersonalTournament";
				} else {
					contestType = "PvP";
				}
			}

			// OnBattleFinished runs before the battle result is built from the world.
			profile.OnBattleFinished( world );
			BattleResultTO battleResult = setup.PopulateToBattleResult( world );
			// Bonus resources are credited and merged with the rewards through StoredResources, so
			// the analytics loop below also reports them.
			if( battleResult.bonusResources != null && battleResult.bonusResources.Length > 0 ) {
				profile.Resources.Add( battleResult.bonusResources );
				StoredResources allResources = new StoredResources();
				allResources.Add( rewardResources );
				allResources.Add( battleResult.bonusResources );
				rewardResources = allResources.GetList();
			}

			// Spend donated troops if their squad was deployed
			Squad donationSquad = world.AttackerState.SquadsGiven.Find( s => s.Donations != null && s.Donations.Count > 0 );
			if( donationSquad != null ) {
				bool deployed = Array.Exists( battleResult.replay.inputs, i => i.deploySquad != null && i.deploySquad.squardId == donationSquad.Id );
				if( deployed ) {
					profile.DonatedTroops.SpendReceivedTroop( donationSquad.Donations );
				}
			}

			req.reqSaveBattle = new ReqSaveBattle() {
				battleResult = battleResult
			};
			// Tutorial and war battles are not added to recent attacks.
			if( !world.Setup.HasTutorialScript() && !setup.IsWar )
				profile.Records.RecentAttacks.Add( req.reqSaveBattle.battleResult );

			List<BaseBoost> boosts = world.AttackerState.BoostsUsed;
			// Only the first boost used is reported, with a quantity of 1.
			if ( boosts.Count > 0 ) {
				BaseBoost boost = boosts [0];
				
				Analytics.TrackEvent( "boost.use", new Dictionary<string, string> {
					{ "transaction_id", 		req.reqSaveBattle.battleResult.battleId },
					{ "ig_item", 				boost.id },
					{ "ig_item_quantity", 		"1" },
					{ "ig_item_group", 			boost.GetType().Name }
				});
			}
			
			// Tracking - pvp.victory / pvp.lost
			float battleDuration = director.TimeSinceStart;
			pvpAnalyticName = director.AttackerWon ? "pvp.victory" : "pvp.lost";

			int honourChanged = 0;
			int platinumChanged = 0;
			int eventChanged = 0;

			// Sends one ig.collect per reward resource with a non-zero amount and totals honour,
			// platinum and event resource. Gold also adds the stolen gold: a 50 gold reward with
			// 200 stolen reports 250.
			foreach( Resource resource in rewardResources ) {
				int amount = resource.amount;
				switch( resource.type ) {
				case ResourceType.Gold:
					amount += director.StolenResources.Get(ResourceType.Gold);
					break;
				case ResourceType.Honour:
					honourChanged += amount;
					break;
				case ResourceType.Platinum:
					platinumChanged += resource.amount;
					break;
				case ResourceType.EventResource1:
					eventChanged += resource.amount;
					break;
				}

				if( amount != 0 ) {
					Analytics.TrackEvent( "ig.collect", new Dictionary<string, string> {
						{ "transaction_id", 		req.reqSaveBattle.battleResult.battleId },
						{ "pv_sequence", 			oldStreak.ToString() },
						{ "ig_item_currency_type", 	resource.type.ToString() },
						{ "ig_item_quantity", 		amount.ToString() },
						{ "ig_item_group", 			"battle" },
					});
				}
			}
			// The totals are added to stats and session scores even when they are 0.
			profile.Stats.AddStat("rings-looted", platinumChanged);
			sessionScores.AddScore("rings-looted", timeStamp, platinumChanged);

			profile.Stats.AddStat("eventresource1-earned", eventChanged);
			sessionScores.AddScore("eventresource1-earned", timeStamp, eventChanged);

			// Honour streak
			if( director.AttackerWon ) {
				profile.profileExtraTo.streakTotalHonor += honourChanged;
				UserProfile.Current.Records.LastStreakHonorTotal = profile.profileExtraTo.streakTotalHonor;
			} else {
				// save honour into records ready for display in summary
				UserProfile.Current.Records.LastStreakHonorTotal = profile.profileExtraTo.streakTotalHonor;
				// clear honour streak
				profile.profileExtraTo.streakTotalHonor = 0;
			}

			// Fix points event scores
			foreach( var pe in activeEvents ) {
				// The keys exist because both loops run over the same activeEvents list; the
				// director receives the before/after pairs.
				int s = pe.GetCurrentScore();
				int[] e = eventScores[ pe.id ];
				e[1] = s;
			}
			director.SetCachedPointsEventScores( eventScores );
			
			// Gold stolen					'ig.collect'
			Analytics.TrackEvent( "ig.collect", new Dictionary<string, string> {
				{ "transaction_id", 		req.reqSaveBattle.battleResult.battleId },
				{ "pv_sequence", 			oldStreak.ToString() },
				{ "ig_item_currency_type", 	"Gold" },
				{ "ig_item_quantity", 		director.StolenResources.Get(ResourceType.Gold).ToString() },
				{ "ig_item_group", 			"battle" },
			});
			
			// The summary parameters are kept in a field and sent from HandleResponse once the
			// server replies.
			pvpAnalyticParams = new Dictionary<string, string> {
				{ "transaction_id", 		req.reqSaveBattle.battleResult.battleId },
				{ "pv_sequence", 			oldStreak.ToString() },
				{ "pv_honour_change", 		honourChanged.ToString() },
				{ "pv_titan", 				world.Setup.TitanGiven != null ? "titan-"+world.Setup.TitanGiven.id+"-"+world.Setup.TitanLevel : "NULL" },
				{ "pv_battle_duration", 	((int)battleDuration).ToString() },
				{ "pv_damage", 				req.reqSaveBattle.battleResult.destruction.ToString() },
				{ "pv_defender_castle_level", castleLevel.ToString() },
				{ "pv_defender_alliance_id", setup.Defender.Alliance != null ? setup.Defender.Alliance.Id : null },
				{ "pv_defender_role", 		setup.Defender.Profile.AllianceMembership != null && (setup.Defender.Profile.AllianceMembership.Role != null) ? setup.Defender.Profile.AllianceMembership.Role.id : null },
				{ "ig_item_group", 			"battle" },

				{ "pv_contest_type", 		contestType },
			};

			PersonalTournamentStage tournament = profile.Contests.PersonalTournament;
			if( tournament!=null && tournament.IsWaitingActiveOrPost() ) {
				// add this only if a tournament is not over.
				tournament.PopulateAnalyticFields( pvpAnalyticParams );
			}

			if( world.Setup.GetBattleType() == BattleType.BTGuardian && world.Setup is PVPWorldSetup ) {
				PVPWorldSetup pvpSetup = world.Setup as PVPWorldSetup;
				if( pvpSetup.PlayerToAttack != null )
					pvpAnalyticParams["pv_contest_sequence"] = (pvpSetup.PlayerToAttack.difficulty+2).ToString();
			}

			if( setup.MatchMakingPickStats != null ) {
				pvpAnalyticParams.Add( "pv_defender_rating"		, setup.MatchMakingPickStats.defenderDefensiveRating    .ToString()	);
				pvpAnalyticParams.Add( "pv_defender_power"		, setup.MatchMakingPickStats.defenderDefensivePower     .ToString()	);
				pvpAnalyticParams.Add( "pv_defender_eff_power"	, setup.MatchMakingPickStats.defenderDefensiveEffPower  .ToString()	);
				pvpAnalyticParams.Add( "pv_defender_score"		, setup.MatchMakingPickStats.defenderDefensiveScore     .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_score"		, setup.MatchMakingPickStats.attackerOffensiveScore     .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_power"		, setup.MatchMakingPickStats.attackerOffensivePower     .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_eff_power"	, setup.MatchMakingPickStats.attackerOffensiveEffPower  .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_rating"		, setup.MatchMakingPickStats.attackerOffensiveRating    .ToString()	);
				
				pvpAnalyticParams.Add( "pv_attack_defensive_power"	, setup.MatchMakingPickStats.attackerDefensivePower     .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_defensive_rating"	, setup.MatchMakingPickStats.attackerDefensiveRating    .ToString()	);
				pvpAnalyticParams.Add( "pv_attack_defensive_score"	, setup.MatchMakingPickStats.attackerDefensiveScore     .ToString()	);
				pvpAnalyticParams.Add( "pv_power_mapping"		, setup.MatchMakingPickStats.difficulty                 .ToString()	);
				pvpAnalyticParams.Add( "pv_power"				, setup.MatchMakingPickStats.power                      .ToString()	);
				pvpAnalyticParams.Add( "pv_ghost"				, setup.MatchMakingPickStats.ghost                      .ToString()	);
				pvpAnalyticParams.Add( "pv_queue"				, setup.MatchMakingPickStats.queue						            	);
			}

			// The alliance relic id is added as ig_item only when that key is not already set.
			if(profile.InAlliance && profile.Alliance.Info != null &&
				!string.IsNullOrEmpty(profile.Alliance.Info.RelicId)) {
				if(!pvpAnalyticParams.ContainsKey("ig_item")) {
					pvpAnalyticParams.Add( "ig_item", profile.Alliance.Info.RelicId );
				}
				if(!pvpAnalyticParams.ContainsKey("ig_item_group")) {
					pvpAnalyticParams.Add( "ig_item_group", Analytics.RELIC_ITEM_GROUP );
				}
			}
			
			// Mana earned is reported only when the world has a WorldAttackerState component.
			WorldAttackerState attackerState = world.FindComponent<WorldAttackerState>();
			if( attackerState != null ) {
				Analytics.TrackEvent( "ig.collect", new Dictionary<string, string> {
					{ "transaction_id", 		req.reqSaveBattle.battleResult.battleId },
					{ "pv_sequence", 			oldStreak.ToString() },
					{ "ig_item_currency_type", 	"Mana" },
					{ "ig_item_quantity", 		attackerState.ManaEarned.ToString() },
					{ "ig_item_group", 			"battle" },
				});
			}
		}

		internal override void HandleResponse(WolfServiceResp resp)
		{
			// Stores the server reply on the director and marks the battle Saved before sending
			// the summary event.
			base.HandleResponse(resp);

			//Set Battle as saved
			BattleDirector director = world.FindComponent<BattleDirector>();
			director.SaveResp = resp.respSaveBattle;
			director.SaveState = BattleSaveState.Saved;

			// Send analytics.
			if( pvpAnalyticParams != null ) {
				// Arena points are added only for arena-season battles with a save reply, and the
				// rank only when the reported position is above 0.
				if( resp.respSaveBattle != null && isArenaSeason ) {
					// add extra params
					pvpAnalyticParams[ "pv_contest_score" ] = resp.respSaveBattle.arenaPoints.ToString();
					if( resp.respSaveBattle.arenaHonorPosition > 0 ) {
						pvpAnalyticParams["pv_contest_rank"] = resp.respSaveBattle.arenaHonorPosition.ToString();
					}
				}
				Analytics.TrackEvent( pvpAnalyticName, pvpAnalyticParams );
			}
		}
	}
}
