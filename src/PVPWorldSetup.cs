/*
 * Turns a server-supplied opponent into a battle setup, used for PvP, war, guardian and daily
 * campaign battle types. Create builds the defender and attacker, rewards, expiry and triggers
 * from a PlayerToAttackTO. CreateForGuardian keeps the whole target list so GetNextSetup can build
 * a new setup for a neighbouring target. The stored battleType then chooses the canvas, the titan
 * browser element and the payment command.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using UnityEngine;

public class PVPWorldSetup : BattleWorldSetup
{
    /// <summary>
    /// Exposed through the BattleId override and handed to LogstashLogger when components are
    /// attached.
    /// </summary>
    public string battleId;
    public PVPWorldSetup(string battleId, VillageLayout layout, List<WorldPlayerInfo> players, MatchMakingPickStats matchMakingPickStats = null)
        : base(layout, players)
    {
        this.battleId = battleId;
        MatchMakingPickStats = matchMakingPickStats;
        CanUseDonatedTroops = true;
        WorldSession = typeof(PVPBattleWorldSession);
    }

    public PlayerToAttackTO PlayerToAttack { get; private set; }

    public string ContestNodeId = null;
    public ContestType ContestType;
    public bool AdvancePvpBattleStage = false;

    public int BattleStreak;
    public int BestBattleStreak;
    public MatchMakingPickStats MatchMakingPickStats;

    public bool IsWar = false;
    public bool IsRestoredBattle = false;

    public BattleType battleType;

    public int DailyCampaignDayIndex;

    public override string BattleId
    {
        get { return battleId; }
    }

    public static PVPWorldSetup Create(PlayerToAttackTO battle)
    {
        PlayerTO player = battle.player;
        Logger.LogCh("comms", "PVPWorldSetup.Create - Entities.Count = " + player.villageLayout.entities.Length);
        UserProfile localProfile = Session.Instance.Profile;
        PlayerProfile targetProfile = new PlayerProfile();
        targetProfile.PopulateFromTO(player, populateBasic: false, populateComplete: true);
        if (string.IsNullOrEmpty(targetProfile.Name)) {
            targetProfile.Name = NameGen.MakeName();
        }
        // Player indices are fixed at defender 0 and attacker 1, and the list passed to the
        // constructor keeps that order.
        WorldPlayerInfo defender = new WorldPlayerInfo(0, targetProfile);
        defender.Perks = new PerksCollection(battle.defenderPerkIds);
        WorldPlayerInfo attacker = new WorldPlayerInfo(1, localProfile);
        if (string.IsNullOrEmpty(attacker.Name)) {
            attacker.Name = Lang.Tran("myname-placeholder", "You");
        }
        attacker.Perks = new PerksCollection(battle.attackerPerkIds);
        PVPWorldSetup setup = new PVPWorldSetup(battle.battleId, player.villageLayout, new List<WorldPlayerInfo>()
        {
            defender, attacker
        }, battle.pickStats);
        setup.PlayerToAttack = battle;
        // Squads are validated before PopulateToBattleSetup writes the local troops into the
        // setup.
        attacker.Profile.Troops.ValidateSquads();
        localProfile.Troops.PopulateToBattleSetup(setup);
        
        setup.Raidable = battle.raidable;
        setup.battleType = battle.battleType;
        setup.Rewards.WinningResources.SetFrom(battle.winResources);
        if (battle.battleType == BattleType.BTWar) {
            setup.IsWar = true;
            setup.CanHaveUpgradingState = false;
        }
        setup.SnapshotTimestamp = DateUtils.UnixTimeStampToDateTime(battle.villageSnapshotTimestamp);
        // A server expiry of 0 or less leaves ExpiryTime at DateTime.MaxValue.
        if (battle.expiryTime > 0)
            setup.ExpiryTime = DateUtils.UnixTimeStampToDateTime(battle.expiryTime);
        setup.Rewards.LosingResources.SetFrom(battle.lossResources);
        if (targetProfile.Info.Flag == null) {
            targetProfile.Info.SetPersonalFlag(ConfigUtils.RandomPersonalFlag(targetProfile.Clide));
        }
        setup.PreviousProgress = battle.progress;
        setup.AddTriggers(battle.triggers);
        // Guardian battles open in the scouting view and tick time during troop selection. A
        // configured battle time of 0 or less leaves SecondsGiven unchanged.
        if (setup.battleType == BattleType.BTGuardian)
        {
            setup.ScoutBeforePayForBattle = true;
            setup.TickTimeDuringTroopSelection = true;
            var guardianBattleTime = Config.Globals.guardianMode.battleTimeSecs;
            if (guardianBattleTime > 0)
                setup.SecondsGiven = guardianBattleTime;
        }

        if (battle.chestsWon != null && battle.chestsWon.Length > 0)
        {
            // Only the first won chest id becomes the winning chest reward.
            ClientChestTemplate chestTemplate = Config.Shared.GetClientChestById(battle.chestsWon[0]);
            setup.Rewards.WinningChest = chestTemplate;
        }

        return setup;
    }

    public static PVPWorldSetup CreateForGuardian(PlayerToAttackTO[] battles, int firstViewIndex, DateTime startExpiry)
    {
        PlayerToAttackTO battle = battles[firstViewIndex];
        // The chosen TO is changed to BTGuardian before Create, so the guardian branch in Create
        // runs. The array element keeps that type for later GetNextSetup calls.
        battle.battleType = BattleType.BTGuardian;
        PVPWorldSetup setup = PVPWorldSetup.Create(battle);
        setup.PlayersToAttack = battles;
        setup.StartExpiryTime = startExpiry;
        return setup;
    }

    public override BattleWorldSetup GetNextSetup(int direction)
    {
        int count = this.PlayersToAttack.Length;
        // The index wraps around the list. With 3 targets, index 2 plus 1 becomes 0, and index 0
        // minus 1 becomes 2. If the current target is not in the array, IndexOf gives -1, so a
        // direction of 1 lands on 0.
        int index = (Array.IndexOf(this.PlayersToAttack, this.PlayerToAttack) + direction);
        if (index >= count)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = (count - 1);
        }
        // Each step builds a new setup instead of changing this one, carrying over the target list
        // and the start expiry.
        return CreateForGuardian(PlayersToAttack, index, StartExpiryTime);
    }

    public override Resource GetCostToBattle()
    {
        PlayerToAttackTO playerToAttackTO = PlayerToAttack;

        // If there is no TO, or the TO has no cost, the shared battle config cost is used;
        // otherwise a resource is built from the TO's cost type and amount.
        if (playerToAttackTO == null || playerToAttackTO.cost == null)
        {
            return Config.Shared.battleConfig.battleCost;
        }

        if (playerToAttackTO.cost != null)
        {
            return ConfigUtils.CreateResource(playerToAttackTO.cost.type, playerToAttackTO.cost.amount);
        }

        return null;
    }

    public override void AttachWorldComponents(TileWorld world)
    {
        LogstashLogger.SetLastBattleId(battleId);
        base.AttachWorldComponents(world);
        world.Add(new AuditInputRecorder());
        // The camera tracker is added only when the feature flag resolves to true; an unset flag
        // counts as false.
        if (ConfigUtils.Resolve(Config.Shared.feature.battleCameraTracking, false))
        {
            world.Add(new CameraTracker());
        }
    }

    public override CanvasConfig GetCanvasConfig()
    {
        // The daily campaign canvas for DailyCampaignDayIndex is used when its template and canvas
        // exist; otherwise the base canvas is used.
        if (GetBattleType() == BattleType.BTDailyCampaign)
        {
            var dailyCampaignTemplate = DailyCampaignUtils.GetDailyCampaignForDayIndex(DailyCampaignDayIndex);
            if (dailyCampaignTemplate != null && dailyCampaignTemplate.canvas != null)
                return dailyCampaignTemplate.canvas;
        }
        return base.GetCanvasConfig();
    }

    public override TitanBrowserSettings GetTitanBrowserSettings()
    {
        var settings = base.GetTitanBrowserSettings();
        if (battleType == BattleType.BTDailyCampaign)
        {
            var dailyCampaignTemplate = DailyCampaignUtils.GetDailyCampaignForDayIndex(DailyCampaignDayIndex);
            if (dailyCampaignTemplate != null)
                settings.EnabledElement = dailyCampaignTemplate.elementType;
        }
        return settings;
    }

    public override BattleType GetBattleType()
    {
        return battleType;
    }

    public override void CopyTo(WorldSetup target)
    {
        base.CopyTo(target);
        // Beyond the base fields, only BattleStreak is copied, and only when the target is another
        // PVPWorldSetup.
        if (target is PVPWorldSetup)
            (target as PVPWorldSetup).BattleStreak = this.BattleStreak;
    }

    public void PopulatePvPBattleRewards()
    {
        UserProfile userProf = Attacker.Profile as UserProfile;
        // When the attacker has no UserProfile, the streak fields keep their current values.
        if (userProf == null)
        {
            return;
        }

        BattleStreak = userProf.Records.BattleStreak;
        BestBattleStreak = userProf.Stats.GetStat("battle-best-streak");
        // Do fill the place holder
        PopulateRewardsForBattleStreak(BattleStreak);
    }

    public override void PayForBattle()
    {
        // Guardian battles enqueue payment only when the battle is not restored, and any other
        // type, such as BTWar, enqueues nothing here.
        if (battleType == BattleType.BTPvP)
        {
            PayForBattleCommand.EnqueueForPvP(this);
        }
        else if (battleType == BattleType.BTDailyCampaign)
        {
            comms.PayForDailyCampaignBattleCommand.EnqueueForDailyCampaign(battleId);
        }
        else if (battleType == BattleType.BTGuardian && IsRestoredBattle == false) 
        {
            PayForGuardianBattleCommand.EnqueueForGuardian(this);
        }
    }
}
