/*
 * Starts a battle on a daily campaign node by reusing the attack flow of AttackPlayerCommand.
 * StartCoroutine stores the day index, node progress and start time, then runs the base
 * GetAndFightCoroutine. Execute updates the profile's daily-campaign info and fills the start
 * request. PrepareWorldSetup shapes the battle: no obstacles, the campaign as defender, rewards on
 * the final node, gold reduced by earlier raids and a titan matching the campaign element.
 * GetPlayerToAttack takes the opponent out of the response. Both Execute and PrepareWorldSetup
 * read dcInfo.lastStartTime, and Execute overwrites it with this battle's timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

using Logger = SAUnity.Logger;

namespace comms
{
	/// <summary>
	/// Start a battle against the daily campaign node
	/// </summary>
    internal class StartDailyCampaignBattleCommand : AttackPlayerCommand
    {
        /// <summary>
        /// Used both to look up the day's DailyCampaign and to compare against the day of the
        /// previous start.
        /// </summary>
        int dailyCampaignDayIndex;
        /// <summary>
        /// Sent as campaignNode; the value GetCompleteCount() - 1 marks the final node, the only
        /// one that grants rewards.
        /// </summary>
        int progressAmount;
        /// <summary>
        /// Start time of this battle, sent in the request and stored as the profile's
        /// lastStartTime.
        /// </summary>
        DateTime timeStamp;

        public StartDailyCampaignBattleCommand() : base()
        {
        }

        public static Coroutine StartCoroutine( int dayIndex,
                                                int progressAmount,
                                                DateTime timeStamp)
        {
            StartDailyCampaignBattleCommand command = new StartDailyCampaignBattleCommand();
            command.progressAmount = progressAmount;
            command.dailyCampaignDayIndex = dayIndex;
            command.timeStamp = timeStamp;

            // Yielding the returned Coroutine waits until the whole get-and-fight flow has
            // finished.
            return Session.Instance.StartCoroutine(command.GetAndFightCoroutine());
        }

        protected override void Execute(WolfServiceReq req)
        {
 	        DailyCampaign dailyCampaign = DailyCampaignUtils.GetDailyCampaignForDayIndex(dailyCampaignDayIndex);

            DailyCampaignInfoTO dcInfo = Session.Instance.Profile.Info.DailyCampaign;

            // The day of the previous start decides whether this start begins a new campaign day.
            DateTime lastTime = DateUtils.UnixTimeStampToDateTime(dcInfo.lastStartTime);
            int lastDay = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(lastTime);

            // A new day resets progress: the campaign id switches to the day's campaign, the node
            // returns to 0, completed is cleared and the raided list is emptied, so
            // PrepareWorldSetup subtracts no gold raided on another day.
            if (lastDay != dailyCampaignDayIndex)
            {
                dcInfo.currentCampaignId = dailyCampaign.id;
                dcInfo.currentNodeId = 0;
                dcInfo.completed = false;

                dcInfo.raidedFromCurrentNode = new Resource[0];
            }

            // Written on every start, including repeated starts on the same day, so the next start
            // compares against this one.
            dcInfo.lastStartTime = DateUtils.DateTimeToUnixMSTimestamp(timeStamp);
		    
            req.startDailyCampaignBattle = new ReqStartDailyCampaignBattle();
            req.startDailyCampaignBattle.campaignNode = progressAmount;
            req.startDailyCampaignBattle.campaignId = dailyCampaign.id;
            req.startDailyCampaignBattle.startTime = DateUtils.DateTimeToUnixMSTimestamp(timeStamp);
        }

        protected override void PrepareWorldSetup(PVPWorldSetup setup)
        {
            setup.CanHaveObstacles = false;

            setup.battleType = BattleType.BTDailyCampaign;

            setup.DailyCampaignDayIndex = dailyCampaignDayIndex;    // battle against the daily campaign node requires the day index

            DailyCampaign dailyCampaign = DailyCampaignUtils.GetDailyCampaignForDayIndex(dailyCampaignDayIndex);

            // The defender is labelled with the campaign's translated name and shown without an
            // alliance.
            setup.Defender.Name = Lang.Tran(dailyCampaign.name, null);
            setup.Defender.Alliance = null;

            // Only give out rewards on the last progression amount
            if (progressAmount == (DailyCampaignUtils.GetCompleteCount() - 1))
            {
                // With GetCompleteCount() of 5, only progressAmount 4 reaches this loop. A chest
                // reward replaces WinningChest, so when there are several chests the last one is
                // kept. Currency rewards are added by resource type, and any other reward type is
                // skipped.
                foreach (BaseReward reward in dailyCampaign.rewards)
                {
                    if (reward is ChestReward)
                    {
                        ClientChestTemplate giveChestTemplate = Config.Shared.GetClientChestById(((ChestReward)reward).chestId_id);
                        setup.Rewards.WinningChest = giveChestTemplate;
                    }
                    else if (reward is CurrencyReward)
                    {
                        Resource giveResource = ((CurrencyReward)reward).resource;
                        setup.Rewards.WinningResources.Add(giveResource.type, giveResource.amount);
                    }
                }
            }

            // Have to take into account gold that's already been raided
            UserProfile profile = Session.Instance.Profile;

            DailyCampaignInfoTO dcInfo = profile.Info.DailyCampaign;

            // calculate what would be the full amount of the daily campaign
            int fullGoldAmount = setup.FindTotalResourceGivenToRaid(ResourceType.Gold);

            // check if the campaign is from the current day - only earlier same-day raids count as previous raids
            int currentDayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(DateUtils.UnixTimeStampToDateTime(dcInfo.lastStartTime));

            int raidedAmount = 0;

            // only take earlier same-day raids into account
            if (dailyCampaignDayIndex == currentDayIndex)
            {
                // Only gold entries are summed; raided resources of other types do not reduce
                // anything.
                foreach (Resource resource in dcInfo.raidedFromCurrentNode)
                {
                    switch (resource.type)
                    {
                        case ResourceType.Gold:
                            raidedAmount += resource.amount;
                            break;
                    }
                }
            }

            // the amount can not decrease below 0
            if (raidedAmount > 0)
            {
                // Example: a full amount of 1000 with 300 raided gives 700; 1200 raided gives 0
                // instead of -200.
                int newGoldAmount = Mathf.Max(fullGoldAmount - raidedAmount, 0);

                foreach (RaidableBuildingTO raidable in setup.Raidable.buildings)
                {
                    foreach (Resource resource in raidable.resource)
                    {
                        switch (resource.type)
                        {
                            case ResourceType.Gold:
                                // Each building's gold is scaled by the same ratio. A building
                                // with 400 of a full 1000, when the new total is 700, gets 400 *
                                // 700 / 1000 = 280. The ulong product keeps large amounts from
                                // overflowing int, and integer division truncates, so the building
                                // totals can end slightly below newGoldAmount.
                                ulong amount = (ulong)resource.amount * (ulong)newGoldAmount / (ulong)fullGoldAmount;

                                resource.amount = (int)amount;
                                break;
                        }
                    }
                }
            }
            
            // Give player always the highest possible titan for the campaign type
            PlayerTitans playerTitans = profile.Titans;

            // A titan that is already set is kept only when its element matches the campaign;
            // otherwise it is replaced with the highest-level available titan of that element.
            if( setup.TitanGiven == null || setup.TitanGiven.elementType != dailyCampaign.elementType )
            {
                setup.TitanGiven = null; // setup from profile will NOT overwrite if already there

                List<TitanTemplate> titansAvailable = playerTitans.FindTitansAvailable(delegate(TitanTemplate x){
                    return x.elementType == dailyCampaign.elementType;
                }, false);

                playerTitans.GetHighestLevelTitanFromList(titansAvailable, out setup.TitanGiven, out setup.TitanLevel);
            }

            setup.PayForBattle();
        }

        protected override PlayerToAttackTO GetPlayerToAttack(WolfServiceResult result)
        {
            var resp = result.Response;
            // Returns null when the response or its startDailyCampaignBattle part is missing.
            if (resp != null && resp.startDailyCampaignBattle != null)
            {
                return resp.startDailyCampaignBattle.playerToAttack;
            }
            return null;
        }

        protected override bool CostsBattleStone()
        {
            // A daily campaign battle always reports a battle stone cost.
            return true;
        }

        protected override void OnFailed(WolfServiceResult result)
        {
            // Every failure shows the same fixed error dialog, whatever the cause in the result.
            BasicDialog.DialogData errorDialog = new BasicDialog.DialogData("title-headline-2");
            errorDialog.Title = Lang.Tran("dailycampaign-error-title", "Daily Campaign"); // same for all battle types
            errorDialog.Headline = Lang.Tran("dailycampaign-error-headline", "Sorry!"); 
            errorDialog.Body = Lang.Tran("dailycampaign-error-body", "We were unable to find the campaign.");

            BasicDialog.Show(errorDialog);
        }
    }
}
