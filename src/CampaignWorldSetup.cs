/*
 * Builds a battle from a CampaignLevel template. The constructor can make the user the defender,
 * and it settles the titan troop and guest titan from the level's forced, guest and banned titans.
 * It also names the defender. AttachWorldComponents adds the daily campaign perks and ties payment
 * and saving to the director's Started and Finished stages. The titan browser and the level and
 * rarity overrides follow the constructor's guest and banned titan choices.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using System.Linq;
using comms;
using UnityEngine;

public class CampaignWorldSetup : BattleWorldSetup
{
    public CampaignWorldSetup(CampaignLevel campaign, PlayerCampaignNode playerNode = null)
        : base(campaign.layout)
    {
        WorldSession = typeof(CampaignWorldSession);
        Campaign = campaign;
        PlayerNode = playerNode;
        Layout = campaign.layout;
        if (campaign.triggers != null)
            Triggers = campaign.triggers;

        // UserPlayer is switched before SetProfile below, so the local profile goes to whichever
        // side the user plays.
        if (campaign.userIsDefender)
            UserPlayer = Defender;

        // Override titan troop
        UserProfile profile = Session.Instance.Profile;
        UserPlayer.SetProfile(profile);
        PlayerTitans titans = profile.Titans;
        // A level with its own battle troop titan always forces that titan. Its cooldown comes
        // from the user's titan roost, or is 30f when the user has no roost.
        if (campaign.titanTroop != null && campaign.titanTroop.battleTroop != null)
        {
            TitanTemplate titan = campaign.titanTroop;
            TitanTroopOverride = new Squad(BattleSquadTO.DeployType.TitanTroop, titan.battleTroopBanner);
            TitanTroopOverride.TitanForTroop = titan;
            TitanTroopOverride.TitanTroopLevel = (int)campaign.titanTroopLevel;
            TileEntity titanRoost = UserPlayer.Profile.EntitiesOwner.TitanBattleRoost;
            TitanTroopOverride.TitanTroopAbilityCooldown = titanRoost != null ? titanRoost.TemplateAsBuilding.titanBattleTroopChargeTime : 30f;
        }
        else if (campaign.bannedTitans != null && campaign.bannedTitans.Length > 0)
        {
            TileEntity titanRoost = UserPlayer.Profile.EntitiesOwner.TitanBattleRoost;
            if (titanRoost != null)
            {
                TitanTemplate titan = titanRoost.TitanJunction.Titan;
                // If the roost titan is banned, it is replaced by the highest level unbanned titan
                // that has a battle troop. If no titan qualifies, no override is set.
                if (titan != null && Array.IndexOf(campaign.bannedTitans_id, titan.id) >= 0)
                {
                    List<TitanTemplate> usable = titans.FindTitansAvailable(x => x.battleTroop != null && Array.IndexOf(campaign.bannedTitans_id, x.id) < 0);
                    TitanTemplate titanToUse;
                    int level;
                    if (titans.GetHighestLevelTitanFromList(usable, out titanToUse, out level))
                    {
                        TitanTroopOverride = new Squad(BattleSquadTO.DeployType.TitanTroop, titanToUse.battleTroopBanner);
                        TitanTroopOverride.TitanForTroop = titanToUse;
                        TitanTroopOverride.TitanTroopLevel = level;
                        TitanTroopOverride.TitanTroopAbilityCooldown = titanRoost.TemplateAsBuilding.titanBattleTroopChargeTime;
                    }
                }
            }
        }

        // Override guest titans
        if (campaign.guestTitans != null && campaign.guestTitans.Length > 0)
        {
            // Only the first guest titan is used; it takes the level template's guest level and
            // its own base rarity rather than anything from the player.
            TitanGiven = campaign.guestTitans[0];
            TitanLevel = (int)campaign.guestTitansLevel;
            TitanRarity = TitanGiven.baseRarity;
        }
        else if (campaign.bannedTitans != null && campaign.bannedTitans.Length > 0 && TitanGiven != null && Array.IndexOf(campaign.bannedTitans_id, TitanGiven.id) >= 0)
        {
            // A banned selected titan is replaced by the highest level allowed titan, and its
            // rarity is set only when such a titan is found.
            TitanGiven = null;
            List<TitanTemplate> usable = titans.FindTitansAvailable(x => Array.IndexOf(campaign.bannedTitans_id, x.id) < 0);
            titans.GetHighestLevelTitanFromList(usable, out TitanGiven, out TitanLevel);
            if (TitanGiven != null)
            {
                TitanRarity = TitanGiven.baseRarity;
            }
        }

        // Default defender name
        if (!string.IsNullOrEmpty(campaign.name))
        {
            // A campaign name takes priority and is its own fallback text; a node template name is
            // used only when the campaign has no name, and it has no fallback.
            Defender.Name = Lang.Tran(campaign.name, campaign.name);
        }
        else if (playerNode != null && !string.IsNullOrEmpty(playerNode.NodeTemplate.name))
        {
            Defender.Name = Lang.Tran(playerNode.NodeTemplate.name, null);
        }
    }

    public CampaignLevel Campaign { get; private set; }
    public PlayerCampaignNode PlayerNode { get; private set; }

    public override Resource GetCostToBattle()
    {
        Resource costConfig = Config.Shared.battleConfig.campaignBattleCost;
        return costConfig;
    }

    public override void AttachWorldComponents(TileWorld world)
    {
        base.AttachWorldComponents(world);

        // Daily campaign bonus?
        DateTime serverTime = ServerTime.Instance.GetCurrentTime();
        int dayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(serverTime);
        DailyCampaign dailyCampaign = DailyCampaignUtils.GetDailyCampaignForDayIndex(dayIndex);
        // Completed perks are added only when the current server day has a daily campaign and its
        // progress has reached the completion count.
        if (dailyCampaign != null && DailyCampaignUtils.GetProgressForDayIndex(dayIndex) >= DailyCampaignUtils.GetCompleteCount())
            Attacker.Perks.Add(dailyCampaign.completedPerks);

        if (PlayerNode != null)
        {
            // This is hooked only for levels opened from a campaign node. Payment is enqueued on
            // Started and a save on Finished.
            world.FindComponent<BattleDirector>().StageChanged += (stage) =>
            {
                if (stage == BattleDirectorStage.Started)
                    PayForBattle();
                else if (stage == BattleDirectorStage.Finished)
                    SaveCampaignCommand.CreateAndEnqueue(PlayerNode, world);
            };
        }

        // Automatically start the battle if the user is the defender
        if (Campaign.userIsDefender)
        {
            var director = world.FindComponent<BattleDirector>();
            director.StartImmediately = true;
        }
    }

    public override void OnTileWorldInitialised(TileWorld world)
    {
        DateTime serverTime = ServerTime.Instance.GetCurrentTime();
        // Every building that has an EntityBuildingCharges component gets 2 charges, stamped with
        // the current server time.
        world.Entities.ForEachBuilding(entity =>
        {
            var charges = entity.Entity.FindComponent<EntityBuildingCharges>();
            if (charges != null)
                charges.SetCharges(2, serverTime);
            return true;
        });
    }

    public override CanvasConfig GetCanvasConfig()
    {
        return Campaign.canvas;
    }

    public override TitanBrowserSettings GetTitanBrowserSettings()
    {
        var settings = base.GetTitanBrowserSettings();
        // Add `guest` titans
        if (Campaign.guestTitans != null && Campaign.guestTitans.Length > 0)
        {
            // If the base settings have no titan list, the profile's available titans are loaded
            // first, so the guest titans are added to a full list.
            if (settings.Titans == null)
                settings.Titans = Session.Instance.Profile.Titans.FindTitansAvailable(null, false);
            foreach (var titan in Campaign.guestTitans)
            {
                // Each missing guest is inserted at the front. So guests [A, B] end up as B, A,
                // ahead of the others.
                if (!settings.Titans.Contains(titan))
                    settings.Titans.Insert(0, titan);
            }
        }
        // Add `banned` titans to filter
        if (Campaign.bannedTitans != null && Campaign.bannedTitans.Length > 0)
        {
            var prevFilter = settings.Filter;
            // The old filter is copied into a local so the new lambda chains to it instead of
            // calling itself. A titan passes only if it is not banned and any earlier filter also
            // accepts it.
            settings.Filter =  (TitanTemplate obj) => !Campaign.bannedTitans.Contains(obj) && (prevFilter == null || prevFilter(obj));
        }
        // Titan level in the titanBrowser
        settings.GuestTitanLevel = (int)Campaign.guestTitansLevel;
        return settings;
    }

    public override int GetUserTitanLevel(string titanId)
    {
        int level = base.GetUserTitanLevel(titanId);
        // Any base level of 0 or less is replaced by the campaign's guest titan level.
        if (level <= 0)
            level = (int)Campaign.guestTitansLevel;
        return level;
    }

    public override Rarity GetUserTitanRarity(string titanId)
    {
        // This always uses the config titan's base rarity, ignoring the user's own copy, which
        // matches how the constructor sets guest rarity.
        return Config.Shared.GetTitanById(titanId).baseRarity;
    }

    public override BattleType GetBattleType()
    {
        return BattleType.BTCampaign;
    }

    public override int GetDefenderTitanLevel(string titanId)
    {
        // Clamped to at least 1, so a template defence level of 0 gives level 1.
        return Mathf.Max(1, (int)Campaign.defenceTitansLevel);
    }

    public override bool ShouldViewRegisterModels()
    {
        return Campaign != null ? Campaign.preRegisterViews : true;
    }

    public override void PayForBattle()
    {
        comms.PayForCampaignBattleCommand.EnqueueForCampaign(this);
    }
}
