/*
 * Holds per-player records: shield expiry, recent defences, attacks and village snapshots, poll
 * and defence-check times, queued rewards and the last alliance message of the day. It also
 * applies rewards to the profile. ApplyReward takes a config reward and changes resources, titans,
 * league level, buildings, name changes or statues to match; some rewards go into the given
 * inventory, and it returns building placement details for the claim. TryGetAutoReplayableDefence
 * moves a stored check time forward on every call, so each new defence is offered for replay only
 * once.
 */
using System;
using ClientSimulation;

using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using JsonFx.Json;
using UnityEngine;

public class UserRecords : PlayerComponent
{
    /// <summary>
    /// DateTime.MinValue until a sync supplies a positive shield expiry.
    /// </summary>
    public DateTime ShieldExpiryTime = DateTime.MinValue;
    
    public int LastWarNodeIndex = -1;
    
    public List<BattleResultTO> RecentDefences = new List<BattleResultTO>();
    public List<BattleResultTO> RecentAttacks = new List<BattleResultTO>();
    public List<VillageSnapshotTO> RecentSnapshots = new List<VillageSnapshotTO>();
    public long lastPollTime = 0;
    /// <summary>
    /// Loaded from the profile's previous online time. PopulateToTO writes back only lastPollTime,
    /// not this value.
    /// </summary>
    public long lastDefenceCheckTime = 0;
    public List<RewardTO> RecentRewards = new List<RewardTO>();
    public List<RewardDialog.RewardDialogCollection> QueuedRewards = new List<RewardDialog.RewardDialogCollection>();
    public string LastMotD;
    public int LastStreakHonorTotal = 0;

    public UserRecords()
    {
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);

        lastPollTime = to.profile.lastPollTime;
        // The check time starts at the previous online time, so defences after that point can be
        // offered for replay.
        lastDefenceCheckTime = to.profile.previousOnlineTime;
    }
    
    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);

        to.profile.lastPollTime = lastPollTime;
    }

    public int BattleStreak
    {
        get { return profileExtraTo.battleStage; }
        set { profileExtraTo.battleStage = value; }
    }

    public void InsertAllianceMotDIfRequired()
    {
        if (Profile.InAlliance)
        {
            // LastMotD is updated even when the new message is empty, so clearing the message
            // posts nothing. The same text seen again later is not posted twice.
            if (LastMotD != Profile.Alliance.Info.MotD)
            {
                LastMotD = Profile.Alliance.Info.MotD;

                if (string.IsNullOrEmpty(LastMotD) == false)
                {
                    ChatNotification.AddToAllianceChat(
                        LastMotD,
                        Profile.Alliance.Info.MotdDate,
                        false,
                        Lang.Tran("alliance-motd"));
                }
            }
        }
    }
    
    public VillageSnapshotTO FindVillageSnapshot(long villageTimestamp)
    {
        return RecentSnapshots.Find((to) => to.timestamp == villageTimestamp);
    }

    public void AddVillageSnapshot(VillageSnapshotTO snapshot)
    {
        RecentSnapshots.Add(snapshot);
    }
    
    /// <summary>
    /// Call once a defence battle has been cached.
    /// This will enqueue a recon command to get reward
    /// details for the defend battle.
    /// </summary>
    public void AddDefenceBattle(BattleResultTO battleResult)
    {
        // don't add it if it already exists.
        if (RecentDefences.Exists((to) => to.battleId == battleResult.battleId))
        {
            return;
        }
        
        RecentDefences.Add(battleResult);

        // enque the recon command to populate details.
        if (battleResult.reconciled == false)
        {
            comms.ReconcileAttacksCommand.CreateAndEnqueue(Session.Instance.Profile);
        }
    }

    public DateTime stonesHarvestTime
    {
        get
        {
            return DateUtils.UnixTimeStampToDateTime(stonesHarvestTimeLong);
        }
    }

    /// <summary>
    /// Raw value of the stones harvest time from profileExtraTo; the resource handler in
    /// UserProfile resets it.
    /// </summary>
    public long stonesHarvestTimeLong
    {
        get
        {
            return profileExtraTo.stonesHarvestTime;
        }
    }

    

    #region Application of server state


    /// <summary>
    /// Only building rewards fill these fields; every other reward returns the default zeros.
    /// </summary>
    public struct RewardResults
    {
        // For Buildings
        public long startTime;
        public uint buildingId;
        public Position buildingPosition;

        public RewardClaimDataTO PopulateToTO()
        {
            return new RewardClaimDataTO()
            {
               buildingPosition = buildingPosition,
               buildingId = buildingId,
                startTime = startTime
            };
        }
    }

    public RewardResults ApplyReward(BaseReward reward, UserInventory inventory)
    {
        var newRewardResults = new RewardResults();

        if (reward is CurrencyReward)
        {
            var res = ((CurrencyReward)reward).resource;
            int amount = res.amount;

            // Mithril is limited to the room left under the cap and also added to session info.
            // With a cap of 100, 90 owned and a reward of 30, the room is 10, so only 10 is added
            // both here and to resources.
            if (res.type == ResourceType.Mithril)
            {
                int mithril = Session.Instance.Profile.Info.OwnedMithril;
                int mithrilCap = Config.Shared.globals.mithrilCap;
                int availableMithril = mithrilCap - mithril;
                amount = Mathf.Min(res.amount, availableMithril);
                Session.Instance.Profile.Info.OwnedMithril += amount;
            }

            Profile.Resources.Add(res.type, amount);
        }
        else if (reward is TitanLevelReward)
        {
            var unlockId = ((TitanLevelReward)reward).titan_id;
            // When ClaimTitanReward returns false, the titan's duplicate material is added to the
            // inventory instead.
            if (!Profile.Titans.ClaimTitanReward(unlockId))
            {
                AddMaterialForDuplicateTitan(unlockId, inventory);
            }
        }
        else if (reward is BattleBoosterReward)
        {
            inventory.Add(reward);
        }
        else if (reward is LeagueLevelReward)
        {
            var leagueLevelReward = (LeagueLevelReward)(reward as LeagueLevelReward);
            Profile.Info.LeagueLevel  = leagueLevelReward.level;
        }
        else if (reward is BuildingReward)
        {
            var building = Config.Shared.GetBuildingById(((BuildingReward)reward).building_id);
            // The search for free space starts at the world centre, halving width and height with
            // a shift, so a 40 by 40 world starts at (20, 20).
            var pos = TileWorldUtils.FindFreeSpaceToFit(Profile.World, new Vector3(Profile.World.Setup.Width >> 1, Profile.World.Setup.Height >> 1, 0), building);

            // The id is generated before the entity is added, so the same id goes into both the
            // result and the factory call.
            newRewardResults.buildingId = (uint)Profile.World.Factory.GenerateId();
            newRewardResults.buildingPosition = new Position(Config.GameHandle.Root){x=pos.x, y=pos.y};

            var buildingEntity = Profile.World.Factory.Add(building, Profile.World.Owners.UserOwner, (int)newRewardResults.buildingId, pos.x, pos.y, 0);
            buildingEntity.Building.SetBuildingReadyForCompletion(building);

            // The work start time is returned in Unix milliseconds for RewardClaimDataTO.
            newRewardResults.startTime = DateUtils.DateTimeToUnixMSTimestamp(buildingEntity.Building.WorkStartTime);
            
            // set last selection for editor to this building
            var editor = TileWorld.Primary.Editor;
            if (editor != null)
            {
                // The new building becomes the primary world editor's selection.
                editor.SetSelections(new List<TileEntity> { buildingEntity });
            }
        }
        else if (reward is ChestReward)
        {
           // Chest rewards change nothing here and return default results.
           return newRewardResults;
        }
        else if (reward is PlayerNameChangeReward)
        {
            var change = (PlayerNameChangeReward) reward;
            Profile.Info.NameChangesAvailable += change.changes;
        }
        else if (reward is StatueReward)
        {
            Profile.Statues.ClaimReward(reward as StatueReward, inventory);
        }
        else
        {
            // Unknown reward types are logged as JSON and otherwise ignored.
            Logger.WarnCh("reward", "Unknown reward " + JsonWriter.Serialize(reward));
        }

        return newRewardResults;
    }

    void AddMaterialForDuplicateTitan(string titanId, UserInventory inventory)
    {
	    var t = Config.Shared.GetTitanById(titanId);
	    // Nothing is added when the titan or its duplicate material is missing from config.
	    if (t != null && t.duplicateTitanMaterial != null)
	    {
		    var reward = new MaterialReward(Config.GameHandle.Root);
		    reward.material_id = t.duplicateTitanMaterial_id;
		    inventory.Add(reward);
	    }
    }

    #endregion

    public BattleResultTO TryGetAutoReplayableDefence()
    {
        var oldCheckTime = lastDefenceCheckTime;
        // The check time moves to now on every call, whether or not a defence is returned.
        lastDefenceCheckTime = ServerTime.Instance.GetCurrentTimeLong();

        int index = RecentDefences.Count;

        // Only the most recent defence is considered, and never on a first check, when the old
        // check time is 0.
        if (index > 0 && oldCheckTime > 0)
        {
            var to = RecentDefences[index - 1];
            if (to.replay != null && to.replay.inputs != null)
            {
                // The defence must be newer than the previous check, unless the test feature flag
                // forces it. Contest defences and defences that fail the replay requirement are
                // skipped.
                if (to.timestamp > (ulong)oldCheckTime || GameFeatures.Instance.Test_AlwaysShowLastReplay)
                {
                    if (string.IsNullOrEmpty(to.contestNodeId) &&
                        Requirements.Eval(Config.WorldConfig.attackedReplayRequirement))
                    {
                        // The replay must contain an Ended input to be offered.
                        if (Array.Exists(to.replay.inputs, (i) => i.type == PlayerInputTO.Type.Ended))
                        {
                            // A defence stamped later than now pushes the check time past it. With
                            // an old check time of 1000, now at 1500 and a defence at 1600, the
                            // defence is returned and the check time becomes 1601, so the next
                            // call returns null.
                            if (lastDefenceCheckTime < (long)to.timestamp)
                            {
                                lastDefenceCheckTime = (long)to.timestamp + 1;
                            }

                            return to;
                        }
                    }
                }
            }
        }

        return null;
    }
    
    public int GetAttackCountSinceTime(long timestamp)
    {
        // Counts attacks at or after the given timestamp; the bound is inclusive.
        return RecentAttacks.Count(a => a.timestamp >= (ulong)timestamp);
    }
}
