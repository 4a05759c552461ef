/*
 * Drives the shared flow for starting a battle: an optional battle stone payment, sending the
 * subclass's request, and a loading transition while waiting for the reply. It then builds the
 * battle world setup and either enters the world or reports failure. Subclasses supply the request
 * body through Execute and decide the stone cost, how the setup is adjusted, how the opponent is
 * read from the result and what a failure shows. A static helper builds a local setup from
 * profiles when comms are mocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    /// <summary>
    /// Base command object for finding an opponent to attack and moving into the battle world.
    /// Handles the battle cost, the loading transition and the battle start analytics.
    /// <seealso cref="WolfServiceCommand"/>
    /// </summary>
    abstract class AttackPlayerCommand : WolfServiceCommand
    {
        protected AttackPlayerCommand()
            : base
            () { }

        /// <summary>
        /// This is static, so every subclass shares it and any two attacks throttle each other.
        /// </summary>
        private static float lastSearchTime;
        
        /// <summary>
        /// Calls within 2 seconds of the last accepted search are dropped, and a dropped call does
        /// not move the timestamp: a search at 10.0 blocks one at 11.5 but allows one at 12.1.
        /// </summary>
        protected IEnumerator GetAndFightCoroutine()
        {
            if (lastSearchTime > 0f && Time.time - lastSearchTime < 2f)
            {
                Logger.WarnCh("UI", "Ignored FindPlayerToAttackPvPCommand.StartCoroutine because it was too soon.");
                yield break;
            }

            lastSearchTime = Time.time;

            WolfServiceResult result = new WolfServiceResult();

            BattleStoneUsedDialog stoneDialog = null;

            if (CostsBattleStone())
            {
				Resource battleCost = Config.WorldConfig.battleCost;
				
				// Uses three states because the requirement callback may arrive on a later frame;
				// the loop below polls it once per frame.
				var gotResponse = BooleanOrDontCare.DontCare;

				// Just assume we have sifficient battle stones
				//
				Requirements.Act( battleCost, (requirementResult) =>
				{
					if( requirementResult.Success )
					{
						Sound.PostEvent("button_battle");
						
						gotResponse = BooleanOrDontCare.True;
					}
					else
					{
						gotResponse = BooleanOrDontCare.False;
					}
				});
				
				// Wait for response
				//
				while (gotResponse == BooleanOrDontCare.DontCare)
				{
					yield return null;
				}
				
				// A failed payment ends the attack here, before any transition is shown, so there
				// is no lock to release.
				if( gotResponse == BooleanOrDontCare.False )
				{
                    yield break;
                }

                // Show the battlestone dialog
                //
                stoneDialog = BattleStoneUsedDialog.Show();
                // Waits until the dialog reports it has finished, or until the dialog object is
                // gone.
                while (stoneDialog && !stoneDialog.HasFinished)
                {
                    yield return null;
                }

                // The request runs as a separate coroutine that reports into result, and this
                // coroutine keeps going and polls result below.
                Session.Instance.StartCoroutine(Execute(result));
            }
            else
            {
                Session.Instance.StartCoroutine(Execute(result));
            }
            

            // The lock is released once at the end on every path that gets this far, after the
            // world change finishes or the failure has been handled.
            Transition.Lock transition = Transition.Show( TransitionType.Battle );

			// Wait for response or timeout
			//
			float waitedSeconds = 0;
			while(!result.Finished && !result.Offline)
            {
				waitedSeconds += Time.deltaTime;
				
				// After 3 seconds the text changes and the progress bar cycles every 3 seconds: at
				// 4.5 seconds waited it shows (1.5 % 3) / 3 = 0.5, and at 6.0 it wraps back to 0.
				if( waitedSeconds > 3 )
				{
					Transition.SetText( Lang.Tran( "loading-findbattle", "Looking for players..." ) );
					Transition.SetProgress( ( waitedSeconds - 3 ) % 3 / 3 );
				}
				
                yield return null;
            }

            Transition.SetProgress(-1);
			Transition.SetText("");
            
			BattleWorldSetup setup = null;

			if (!result.Offline)
			{
				// A null opponent from the subclass leaves setup null, which sends the flow to
				// OnFailed below.
				com.torvinex.wolf.commands.PlayerToAttackTO battle = GetPlayerToAttack(result);
				
				if (battle != null)
				{
                    Logger.LogCh("comms", "AttackPlayerCommand - " + result.Response.status);

                    UserProfile myProfile = Session.Instance.Profile;

                    PVPWorldSetup pvpSetup = PVPWorldSetup.Create(battle);
                    setup = pvpSetup;

                    PrepareWorldSetup(pvpSetup);

                    WorldPlayerInfo defender = pvpSetup.Defender;

                    var startBattleEvent = "pvp.start";

                    var eventDictionary = new Dictionary<string, string>();
                    eventDictionary.Add("transaction_id", battle.battleId);

                    eventDictionary.Add("pv_sequence", myProfile.Records.BattleStreak.ToString());
                    eventDictionary.Add("pv_defender_id", defender.Clide);
                    // A defender without an alliance is logged with a null alliance id.
                    eventDictionary.Add("pv_defender_alliance_id", defender.Alliance != null ? defender.Alliance.Id : null);
                    eventDictionary.Add("ig_currency_type_spend", ResourceType.Stones.ToString());
                    eventDictionary.Add("ig_currency_quantity_spend", pvpSetup.GetCostToBattle().amount.ToString());
                    eventDictionary.Add("ig_item_group", "battle");

                    // The relic is added only for a player in an alliance with loaded info and a
                    // non-empty relic id.
                    if (myProfile.InAlliance && myProfile.Alliance.Info != null)
                    {
                        if (!String.IsNullOrEmpty(myProfile.Alliance.Info.RelicId))
                            eventDictionary.Add("ig_item", myProfile.Alliance.Info.RelicId);
                    }

                    Analytics.TrackEvent(startBattleEvent, eventDictionary);
                }
            }
			else
			{
				// Outside mocked comms, an offline result leaves setup null and ends in the
				// offline dialog.
				if (DeviceSettings.MockedComms)
				{
					// Early out if in offline mode
					//
					setup = CreateDebugBattleSetup(Session.Instance.Profile, true, null);

					// With pvp set to true the helper creates a PVPWorldSetup, so this cast yields
					// the setup rather than null.
					PrepareWorldSetup(setup as PVPWorldSetup);
				}
			}

            // Don't do this until transitions have dealt with the bits they want.
            while (Transition.State == TranstionState.FadingIn)
            {
                yield return null;
            }

            // Entering the world waits for the scene change; otherwise the stone dialog is closed
            // before the failure is shown.
            if (setup != null)
            {
                yield return Session.Instance.Scenes.GoToWorld(setup);
            }
            else
            {
                if (stoneDialog != null)
                    stoneDialog.Close();

                if (result.Offline)
                {
                    OnFailedDueToOffline();
                }
                else
                {
                    OnFailed(result);
                }
            }

            transition.Release();
        }
        
        /// <summary>
        /// Shown when the result reports offline and no setup was built; subclasses may override
        /// it.
        /// </summary>
        protected virtual void OnFailedDueToOffline()
        {
            OfflineUtils.ShowOfflineDialog();
        }
        
        abstract protected bool CostsBattleStone();

        abstract protected void PrepareWorldSetup(PVPWorldSetup setup);

        abstract protected PlayerToAttackTO GetPlayerToAttack(WolfServiceResult result);

        abstract protected void OnFailed(WolfServiceResult result);

        /// <summary>
        /// Builds a battle from local data only. With no level given it uses the saved village
        /// name. A matching campaign level supplies the layout, loot and triggers; otherwise the
        /// current player's world factory builds the layout and the defender's gold is the loot.
        /// </summary>
        public static BattleWorldSetup CreateDebugBattleSetup(PlayerProfile defenderProfile, bool pvp, string level = null)
        {
            var level_ = level != null ? level : DeviceSettings.SavedVillageName;
            var campaignLevel = Config.Shared.GetCampaignLevelById(level_);
            var layout = campaignLevel != null ? campaignLevel.layout :
                Session.Instance.Profile.World.Factory.PopulateLayoutTO(null);

            var myProfile = Session.Instance.Profile;

            //
            // The profile needs to be uptodate or the AI assumes bad things!
            // Offline battle mode needs to regen a setup from itself
            //
            if (string.IsNullOrEmpty(defenderProfile.Name))
            {
                defenderProfile.Name = NameGen.MakeName();
            }

            var defenderPlayerInfo = new WorldPlayerInfo(0, defenderProfile);
            var playerPlayerInfo = new WorldPlayerInfo(1, myProfile);

            if (string.IsNullOrEmpty(playerPlayerInfo.Name))
            {
                playerPlayerInfo.Name = Lang.Tran("myname-placeholder", "You");
            }

            var playersList = new List<WorldPlayerInfo>() { defenderPlayerInfo, playerPlayerInfo };
            int lootInVillage = 0;

            if (campaignLevel != null)
            {
                // Only gold counts: loot of 100 gold, 50 gold and 20 stones gives 150.
                lootInVillage = campaignLevel.loot.Sum(r => r.type == ResourceType.Gold ? r.amount : 0);
                Logger.InfoCh("tileworld", "Loot in village: " + lootInVillage);
            }
            else
            {
                lootInVillage = defenderProfile.Resources.Get(ResourceType.Gold);
            }

            var setup = pvp ? new PVPWorldSetup(String.Empty, layout, playersList) :
                                     new BattleWorldSetup(layout, playersList);

            setup.CanUseDonatedTroops = true;

            setup.SetOverrideDefenderTitanLevels(defenderProfile.PopulateToTO().profileExtra.titanLevels);

            myProfile.Troops.ValidateSquads();  // For the AI setup below
            myProfile.Troops.PopulateToBattleSetup(setup);

            // The loot total is spread across the layout to form what can be raided.
            setup.Raidable = ResourceDistributionUtils.CreateDistributedRaidable(setup.Layout, lootInVillage);

            if (campaignLevel != null)
                setup.Triggers = campaignLevel.triggers ?? null;

            return setup;
        }
    }
}
