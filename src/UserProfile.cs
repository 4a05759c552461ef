/*
 * Builds the local player's profile from its components (records, contests, quests, stats,
 * campaign, timelines, inventory, rooster data, donated troops, guardian mode, friends) and wires
 * resource changes to stats, honour limits, stone harvest time and alliance stats. The profile is
 * loaded from a local protobuf file or, when allowed, seeded as a new install with a default
 * village world. A server sync repopulates it and then saves it back to that same file. The class
 * also keeps rating and push-notification prompt times in profileExtraTo and sends them through
 * SendRateGame and SendPushNotificationTimes.
 */
using ClientSimulation;
using Raksha.Model;
using UnityEngine;
using com.torvinex.wolf.commands;
using Raksha;

public class UserProfile : PlayerProfile
{
    /// <summary>
    /// File name used by ProtobufPersistence for save, load, delete and the new-install check.
    /// </summary>
    public const string PROFILE_SAVE = "MyProfile.bytes";

    public readonly UserRecords Records;
    public readonly UserContests Contests;
    public readonly UserQuests Quests;
    public readonly PlayerStats Stats;
    public readonly UserCampaign Campaign;
    public readonly UserTimelines Timelines;
    public readonly UserInventory Inventory;
    public readonly UserRoosterData RoosterData;
    public readonly UserDonatedTroops DonatedTroops;
    public readonly UserGuardianMode GuardianMode;
    public readonly PlayerFriends Friends;

    public static UserProfile Current
    {
        get
        {
            // Null whenever no session exists, so callers outside a session must check for null.
            return Session.Exists? Session.Instance.Profile : null;
        }
    }
    
    public UserProfile()
    {
        // Each component is created, assigned to its readonly field and registered in one
        // expression, so the fields are set before the resource handlers below use them.
        AddComponent(Records = new UserRecords());
        AddComponent(Contests = new UserContests());
        AddComponent(Quests = new UserQuests());
        AddComponent(Stats = new PlayerStats());
        AddComponent(Campaign = new UserCampaign());
        AddComponent(Timelines = new UserTimelines());
        AddComponent(Inventory = new UserInventory());
        AddComponent(RoosterData = new UserRoosterData());
        AddComponent(DonatedTroops = new UserDonatedTroops());
        AddComponent(GuardianMode = new UserGuardianMode());
        AddComponent(Friends = new PlayerFriends());
        

        // Receives the resource type, the new total and the signed change, and sends each type to
        // its own bookkeeping.
        Resources.Changed += (type, total, delta) =>
        {
            if(World != null)
            {
                EntitiesOwner.OnResourceGained(type, delta);
            }

            if(type == com.torvinex.wolf.config.ResourceType.Gold)
            {
                // Spending shows up as a negative delta, and the stat is counted as positive. A
                // spend of 50 gold (delta -50) adds 50 to "gold-spend".
                if (delta <= 0)
                {
                    Stats.AddStat("gold-spend", -delta);
                }
            }
            else if(type == com.torvinex.wolf.config.ResourceType.Honour)
            {
                // GuardianMode may return a different honour value than the new total; only then
                // is the resource set again to that value.
                var newHonorValue = GuardianMode.TryChangeHonor(total);
                if(newHonorValue != total)
                {
                    Resources.Set(com.torvinex.wolf.config.ResourceType.Honour, newHonorValue);
                }
                
                Stats.AddStat("honor", delta);
            }
            else if (type == com.torvinex.wolf.config.ResourceType.Stones)
            {
                // Ensures Stones gathering is capped
                if(delta < 0)
                {
                    // total minus delta is the amount held before the change. With a cap of 100,
                    // spending 20 from 100 leaves a total of 80. The earlier amount of 100 reached
                    // the cap, so the harvest time is reset to now.
                    if((total-delta) >= Config.Shared.globals.stonesCap)
                        profileExtraTo.stonesHarvestTime = ServerTime.Instance.GetCurrentTimeLong();
                }
            }
            else if(type == com.torvinex.wolf.config.ResourceType.Onyx)
            {
                if (delta > 0)
                {
                    Stats.AddStat("loyalty-earned", delta);
                    
                    // Loyalty earned is counted on the player's own stats and, when the player is
                    // in an alliance, on their membership entry as well.
                    if (InAlliance)
                    {
                        var member = Alliance.FindPlayerMembership();
                        if (member != null)
                        {
                            member.IncrementStat("loyalty-earned", delta);
                        }
                    }
                }
            }
            else if(type == com.torvinex.wolf.config.ResourceType.Platinum)
            {
                if (delta <= 0)
                {
                    Stats.AddStat("rings-spend", -delta);
                }
            }
        };
        
        // Returns the cap for a resource type. Gold uses the entities owner's storage cap and
        // Mithril uses the owned mithril from session info. Any other type, and Gold with no
        // owner, gets -1.
        Resources.CapDelegate = (resourceType) =>
        {
            switch (resourceType)
            {
                case com.torvinex.wolf.config.ResourceType.Gold:
                    var owner = EntitiesOwner;
                    if (owner != null)
                    {
                        return owner.GoldStorageCap;
                    }
                    break;
                case com.torvinex.wolf.config.ResourceType.Mithril:
                    return Session.Instance.Profile.Info.OwnedMithril;
            }
            
            return -1;
        };
    }
    
    protected override void OnAllianceMembershipChanged(AllianceMember prevMembership)
    {
        var newMembership = AllianceMembership;
        // Runs only when the player had an alliance and now has none or a different one. Joining
        // from no alliance clears nothing.
        if(prevMembership != null && prevMembership.Alliance != null && 
           (newMembership == null || (prevMembership.Alliance != newMembership.Alliance)))
        {
            Logger.InfoCh("alliance", "User have changed alliance, new alliance: " + (newMembership != null && newMembership.Alliance != null ? newMembership.Alliance.Name : string.Empty));
            // Donation requests and alliance chats belong to the old alliance, so both are cleared
            // before the base class handles the switch.
            DonatedTroops.ClearRequests();
            
            Session.Instance.Chat.ClearAllianceChats();
        }

        base.OnAllianceMembershipChanged(prevMembership);
        
        // The relic building is synced only when the primary world is a canvas setup, and it is
        // given null when the player has left their alliance.
        if(TileWorld.Primary != null && TileWorld.Primary.Setup is CanvasWorldSetup)
        {
            TileWorld.Primary.Entities.SyncRelicBuilding(newMembership == null ? null : newMembership.Alliance);
        }
    }

    public static bool IsNewInstall()
    {
        // True only when no saved profile file exists.
        return !ProtobufPersistence.HasFile(PROFILE_SAVE);
    }

    public virtual void PopulateFromSync(RespSync sync)
    {
        // The player data goes in first, then shield, contests and attack log, and the merged
        // state is saved last.
        PopulateFromTO(sync.player, true, false);

        // A zero or negative expiry leaves the existing shield time as it is.
        if (sync.shieldExpiry > 0)
        {
            Records.ShieldExpiryTime = DateUtils.UnixTimeStampToDateTime(sync.shieldExpiry);
        }

        Contests.PopulateFromTOs(sync.contest);
        
        // Attacks are appended to the existing list, not replacing it.
        Records.RecentAttacks.AddRange(sync.attackLog);

        Save();
    }
    
    public void OnPrePollNotification()
    {
        Contests.OnPrePollNotification();
    }

    public void Load(bool canCreateNew)
    {
        // Try to load offline grid
        var profile = ProtobufPersistence.Load<com.torvinex.wolf.model.PlayerTO>(PROFILE_SAVE);
        // A missing or unreadable save leaves the profile as it is; only the World check below
        // decides whether to seed.
        if (profile != null)
        {
            Logger.InfoCh("persist", "Populating from offline");
            PopulateFromTO(profile, true, false);
        }

        // A world still missing after loading means there was no usable save, so a new install is
        // built only if the caller allows it.
        if (World == null)
        {
            if (canCreateNew)
            {
                Logger.InfoCh("persist", "creating new install");

                // Starting resources and counters for a new install come from the global config.
                Resources.Set(com.torvinex.wolf.config.ResourceType.Gold, Config.Shared.globals.seededGold);
                Resources.Set(com.torvinex.wolf.config.ResourceType.Platinum, Config.Shared.globals.seededPlatinum);
                Resources.Set(com.torvinex.wolf.config.ResourceType.Premium, Config.Shared.globals.seededPremium);
                Resources.Set(com.torvinex.wolf.config.ResourceType.Stones, Config.Shared.globals.seededStones);
                Resources.Set(com.torvinex.wolf.config.ResourceType.Honour, Config.Shared.globals.seededHonour);
                profileExtraTo.freeBattleStoneTopups = Config.Shared.globals.initialFreeBattleStoneTopups;
                profileExtraTo.tutorialGroup = (int)Config.Shared.globals.abTestTrackerTutorialGroup;

                string villageId = Config.GetDefaultVillageId();
                com.torvinex.wolf.config.CampaignLevel campaignLevel = Config.Shared.GetCampaignLevelById(villageId);

                com.torvinex.wolf.config.VillageLayout levelLayout = null;
                // The default campaign level's layout is used when it exists; otherwise an empty
                // VillageLayout on the config root is built.
                if (campaignLevel != null &&
                    campaignLevel.layout != null)
                {
                    levelLayout = campaignLevel.layout;
                }

                com.torvinex.wolf.config.VillageLayout layout = null;
                if (levelLayout == null)
                {
                    layout = new com.torvinex.wolf.config.VillageLayout(Config.GameHandle.Root);
                }
                else
                {
                    layout = levelLayout;
                }

                // The new world has a single player, at index 0, which is this profile.
                var setup = new CanvasWorldSetup(layout, new System.Collections.Generic.List<WorldPlayerInfo>{new WorldPlayerInfo(0, this)});
                SetWorld(new TileWorld(setup));
                // Troop levels are unlocked for buildings already placed in the starting layout,
                // because HandleOwnedBuildingFinished only handles buildings that finish later.
                World.Entities.ForEachTargetableBuilding(building =>
                {
                    if (building.TemplateAsBuilding.providesTroop != null)
                    {
                        Troops.UnlockTroopLevel(building.TemplateAsBuilding.providesTroop);
                    }
                        
                    return true;
                });
            }
            else
            {
                Logger.WarnCh("persist", "Profile load: world is null.");
            }
        }
    }

    public override void SetWorld(TileWorld world)
    {
        base.SetWorld(world);
        // The handler is attached after base.SetWorld, so it goes on the EntitiesOwner in place
        // after the new world is set.
        EntitiesOwner.OwnedBuildingFinished += HandleOwnedBuildingFinished;
    }

    void HandleOwnedBuildingFinished(EntityBuilding building)
    {
        com.torvinex.wolf.config.BuildingTemplate template = building.TemplateAsBuilding;
        // Only troop-unlock buildings that name a troop unlock a troop level when they finish.
        if(template.type == com.torvinex.wolf.config.BuildingType.TroopUnlock)
        {
            if (template.providesTroop != null)
            {
                Troops.UnlockTroopLevel(template.providesTroop);
            }
        }
    }

    public void Save()
    {
        // Nothing is written while there is no world.
        if (World != null)
        {
            var editor = World.Editor;
            // Edit mode is cancelled before PopulateToTO, so the saved snapshot is taken with the
            // editor out of edit mode.
            if (editor != null && editor.EditMode)
            {
                editor.CancelEditMode();
            }
            
            ProtobufPersistence.Save(PopulateToTO(), PROFILE_SAVE);
        }
    }

    public static void Delete()
    {
        ProtobufPersistence.Delete(PROFILE_SAVE);
    }

    public bool CanChangeAllianceFlag()
    {
        // False when the player has no membership or no role; otherwise the role's canChangeFlag
        // decides.
        return AllianceMembership != null &&
            AllianceMembership.Role != null &&
            AllianceMembership.Role.canChangeFlag;
    }

    public com.torvinex.wolf.model.TimelineStatusTO GetInAppPurchaseTimeline(string timerId)
    {
        // Returns the first timeline status with this id, or null.
        foreach (com.torvinex.wolf.model.TimelineStatusTO t in profileExtraTo.timelineStatuses)
        {
            if (t.timelineId == timerId)
            {
                return t;
            }
        }
        return null;
    }

    public com.torvinex.wolf.config.InAppPurchaseBundle GetTimelineBundleActive(string skuId)
    {
        // For each timeline status, the config timeline is found and its current step is matched
        // by timelineStepId. The bundle of the first bundle step whose sku matches is returned.
        foreach (com.torvinex.wolf.model.TimelineStatusTO t in profileExtraTo.timelineStatuses)
        {
            var timeline = Config.Shared.GetInAppPurchaseBundleTimelineById(t.timelineId);
            if (timeline != null)
            {
                com.torvinex.wolf.config.InAppPurchaseTimelineStep currentStep = null;
                if (timeline.steps != null)
                {
                    for (int i = 0; i < timeline.steps.Length; i++)
                    {
                        if (timeline.steps[i].id == t.timelineStepId)
                        {
                            currentStep = timeline.steps[i];
                            break;
                        }
                    }
                }

                // Steps of other kinds, or a status whose step id matches no step, are skipped.
                if (currentStep is com.torvinex.wolf.config.InAppPurchaseTimelineStepBundle s &&
                    s.bundle != null &&
                    s.bundle.sku_id == skuId)
                {
                    return s.bundle;
                }
            }
        }
        return null;
    }

    public void OnBattleFinished(TileWorld world)
    {
        // Contests handle the battle first, then guardian mode.
        Contests.OnBattleFinished(world);
        GuardianMode.OnBattleFinished(world);
    }

    #region Rating Request

    public void ConfirmRateGame()
    {
        // HasAlreadyRatedGame compares against this same literal, so a confirmation counts only
        // while both strings are equal.
        profileExtraTo.rateGameClientVersion = "1.29.0.2082";
        profileExtraTo.rateGameConfirmedTime = ServerTime.Instance.GetCurrentTimeLong();

        SendRateGame();
    }

    public void DismissRateGame()
    {
        // Dismissing records only the time, so HasAlreadyRatedGame is unaffected.
        profileExtraTo.rateGameDismissedTime = ServerTime.Instance.GetCurrentTimeLong();

        SendRateGame();
    }

    public void ClearRateGame()
    {
        // Resetting all three fields makes HasAlreadyRatedGame false again, and the cleared values
        // are sent on.
        profileExtraTo.rateGameClientVersion = string.Empty;
        profileExtraTo.rateGameConfirmedTime = 0;
        profileExtraTo.rateGameDismissedTime = 0;

        SendRateGame();
    }

    public bool HasAlreadyRatedGame()
    {
        return "1.29.0.2082" == profileExtraTo.rateGameClientVersion;
    }

    #endregion // Rating Request

    #region Push Notification Time Fields

    public void ConfirmPushNotification()
    {
        profileExtraTo.pushNotificationConfirmedTime = ServerTime.Instance.GetCurrentTimeLong();

        SendPushNotificationTimes();
    }

    public void DismissPushNotification()
    {
        profileExtraTo.pushNotificationDismissedTime = ServerTime.Instance.GetCurrentTimeLong();

        SendPushNotificationTimes();
    }

    public bool HasConfirmedPushNotificationOnThisDevice()
    {
        // Only the confirmed time counts; a dismissal alone leaves this false.
        return 0 < profileExtraTo.pushNotificationConfirmedTime;
    }

    public void ClearPushNotification()
    {
        // Both times go back to 0, which makes HasConfirmedPushNotificationOnThisDevice false.
        profileExtraTo.pushNotificationConfirmedTime = 0;
        profileExtraTo.pushNotificationDismissedTime = 0;

        SendPushNotificationTimes();
    }

    #endregion // Push Notification Time Fields
}
