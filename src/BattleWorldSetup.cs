/*
 * Base setup shared by battle worlds. The constructor makes the attacker the user player and turns
 * on boosts and mana overlays. It also reads troops, squads and the selected titan from the
 * session profile. Subclasses override the virtual battle id, cost, payment and next-setup hooks.
 * AttachWorldComponents adds the attacker state, a battle director and input recording to the
 * world.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// Defines the battle setup responsibilities common to all types of battles
/// </summary>
public class BattleWorldSetup : WorldSetup
{
    public bool TickTimeDuringTroopSelection = false;
    public bool ScoutBeforePayForBattle = false;
    public BattleReplayTO PreviousProgress;
    public PlayerToAttackTO[] PlayersToAttack;
    public bool BattleIntro = true;
    /// <summary>
    /// Both default to DateTime.MaxValue, and PVPWorldSetup.Create overwrites ExpiryTime only when
    /// the server sends a positive expiry.
    /// </summary>
    public DateTime StartExpiryTime = DateTime.MaxValue;
    public DateTime ExpiryTime = DateTime.MaxValue;

    public BattleWorldSetup(VillageLayout layout, List<WorldPlayerInfo> players = null)
        : base(layout, players)
    {
        Factory = typeof(BattleEntityFactory);
        WorldSession = typeof(BattleWorldSession);
        UserPlayer = Attacker;
        CanUseBoosts = true;
        ShowManaTargetOverlays = true;
        GetSquadsFromUser = true;
        UserProfile profile = Session.Instance.Profile;
        TroopsAvailable = profile.Troops.GetTroopsAvailable();
        SquadsGiven = profile.Troops.GetSquads();
        // The profile's selected titan is used only if no titan is set yet, and level and rarity
        // are looked up only when a titan is actually selected.
        if (TitanGiven == null)
        {
            TitanGiven = profile.Titans.GetSelectedTitan();
            if (TitanGiven != null)
            {
                TitanLevel = Session.Instance.Profile.Titans.GetTitanLevel(TitanGiven);
                TitanRarity = Session.Instance.Profile.Titans.GetTitanRarity(TitanGiven);
            }
        }
    }

    public virtual string BattleId
    {
        get { return string.Empty; }
    }

    public virtual BattleWorldSetup GetNextSetup(int direction) { throw new NotSupportedException(); }

    public override WorldType GetWorldType()
    {
        return WorldType.BattleWorldType;
    }

    public override BattleType GetBattleType()
    {
        return BattleType.BTUnknown;
    }

    public virtual Resource GetCostToBattle()
    {
        return null;
    }

    public void PopulateRewardsForBattleStreak(int streak)
    {
        UserProfile userProf = Attacker.Profile as UserProfile;
        // Fill in setup rewards
        if (Rewards == null)
            Rewards = new BattleSetupRewards();

        if (userProf == null)
        {
            return;
        }
    }

    public override void AttachWorldComponents(TileWorld world)
    {
        base.AttachWorldComponents(world);
        WorldAttackerState attackerState = new WorldAttackerState();
        world.Add(attackerState);
        // A resumed battle fills the newly added attacker state from the saved progress; otherwise
        // the state keeps its defaults.
        if (PreviousProgress != null)
        {
            attackerState.PopulateFromSetupTo(PreviousProgress);
        }
        // CampaignWorldSetup calls FindComponent for this director after calling the base method,
        // so the director has to be added here.
        world.Add(new BattleDirector(0f));
        world.Add(new InputRecorder());
        world.Add(new UnityInputProvider());
    }

    public virtual void PayForBattle() { }
}
