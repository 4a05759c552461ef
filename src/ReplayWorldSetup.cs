/*
 * Builds a world setup for watching a recorded battle from a BattleResultTO. The constructor
 * copies perks, Clides, names, alliances, honour change, titan, raid data and boosts onto the
 * default defender and attacker slots, and makes the attacker the user player.
 * AttachWorldComponents then feeds the recorded inputs into a ReplayInputProvider, so the battle
 * plays back from the recording. GetCanvasConfig picks a backdrop from who defended and which
 * campaign the battle came from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

public class ReplayWorldSetup : WorldSetup {
	public bool IsUserAttackedReplay;
	
	public Action CancelledReplayOverride;
	public Action EndedReplayOverride;
	
	public BattleReplayId ReplayId;
	
	public readonly BattleResultTO resultTo;
	
	public StoredResources DefenceRewards;
	
	/// <summary>
	/// Passing null to the base creates the default layout and two fresh players, and the given
	/// layout then replaces that default.
	/// </summary>
	public ReplayWorldSetup (VillageLayout layout, BattleResultTO resultTo) : base (null, null)
	{
		Layout = layout;
		WorldSession = typeof(ReplayWorldSession);
		
		this.resultTo = resultTo;
		
		SnapshotTimestamp = DateUtils.UnixTimeStampToDateTime (resultTo.snapshotTimestamp);
		
		DefenceRewards = new StoredResources ();
		
		// Contest-node and war battles show no buildings mid-upgrade.
		if (!String.IsNullOrEmpty (resultTo.contestNodeId) || resultTo.type == BattleType.BTWar) {
			CanHaveUpgradingState = false;
		}
		
		// Daily campaign battles show no obstacles.
		if (!String.IsNullOrEmpty (resultTo.dailyCampaignId)) {
			CanHaveObstacles = false;
		}
		
		WorldPlayerInfo attacker = Attacker;
		WorldPlayerInfo defender = Defender;
		
		// The attacker sits at index 1, so the replay is always seen from the attacking side.
		UserPlayer = Attacker;
		
		// Setup Perks
		attacker.Perks = new PerksCollection (resultTo.attackerPerkIds);
		defender.Perks = new PerksCollection (resultTo.defenderPerkIds);
		
		attacker.Clide = resultTo.attackerClide;
		defender.Clide = resultTo.defenderClide;
		
		if (!String.IsNullOrEmpty (resultTo.attackerName)) {
			attacker.Name = resultTo.attackerName;
		}
		
		if (!String.IsNullOrEmpty (resultTo.defenderName)) {
			defender.Name = resultTo.defenderName;
		}
		
		// Alliances are only resolved through the live session; without a session both players
		// keep the null Alliance the base created them with.
		if (Session.Exists) {
			if (resultTo.attackerAlliance != null) {
				attacker.Alliance = Session.Instance.Alliances.PopulateFromTO (resultTo.attackerAlliance, true);
			}
			
			if (resultTo.defenderAlliance != null) {
				defender.Alliance = Session.Instance.Alliances.PopulateFromTO (resultTo.defenderAlliance, true);
			}
		}
		
		// The defender's honour change is stored as a defence reward.
		DefenceRewards.Add (ResourceType.Honour, resultTo.defenderHonourChange);
		
		BattleReplayTO replay = resultTo.replay;
		Factory = typeof(BattleEntityFactory);
		TitanGiven = Config.Shared.GetTitanById (replay.titanConfigId);
		TitanLevel = replay.titanLevel;
		TitanRarity = Config.Shared.GetRarityById (replay.titanRarityId);
		
		Raidable = resultTo.raidable;
		
		// Unknown boost ids are logged and skipped rather than added as null, so BoostsGiven holds
		// only resolved boosts.
		if (resultTo.replay.boostsUsed != null) {
			foreach (var boostId in resultTo.replay.boostsUsed) {
				BaseBoost boost = Config.Shared.GetBoostById(boostId);
				
				if (boost != null) {
					BoostsGiven.Add (boost);
				} else {
					Logger.WarnCh ("tileworld", "Could not find boost id: " + boostId);
				}
			}
		}
	}
	
	public override WorldType GetWorldType() {
		return WorldType.ReplayWorldType;
	}
	
	public override BattleType GetBattleType ()
	{
		// Falls back to BTUnknown when resultTo is null.
		return resultTo != null ? resultTo.type : BattleType.BTUnknown;
	}
	
	public override void AttachWorldComponents (TileWorld world)
	{
		base.AttachWorldComponents (world);
		
		world.Add (new WorldAttackerState ());
		world.Add (new BattleDirector (0));
		
		// Recorded inputs drive the battle, and the InputRecorder is also added so
		// PopulateToBattleResult can read inputs back from this world.
		ReplayInputProvider inputProvider = new ReplayInputProvider ();
		inputProvider.PopulateFromTO (resultTo.replay.inputs);
		world.Add (inputProvider);
		
		world.Add (new InputRecorder ());
	}
	
	public override void CopyTo (WorldSetup target)
	{
		base.CopyTo (target);
		
		// Only the replay id and the two override callbacks are carried over; the target keeps its
		// own resultTo, DefenceRewards and IsUserAttackedReplay.
		if (target is ReplayWorldSetup) {
			ReplayWorldSetup replayTarget = target as ReplayWorldSetup;
			
			replayTarget.ReplayId = ReplayId;
			replayTarget.CancelledReplayOverride = CancelledReplayOverride;
			replayTarget.EndedReplayOverride = EndedReplayOverride;
		}
	}
	
	public override CanvasConfig GetCanvasConfig ()
	{
		// A replay where the logged-in user defended uses the baked home canvas. Because this is
		// an else-if chain, a campaignId whose level or canvas is missing falls to the base PVP
		// canvas without trying dailyCampaignId.
		if (Defender.Clide == Session.Instance.Profile.Clide) {
			return Config.SharedBaked.GetCanvaseById (HOME_CANVAS_ID);
		} else if (!String.IsNullOrEmpty (resultTo.campaignId)) {
			CampaignLevel level = Config.Shared.GetCampaignLevelById (resultTo.campaignId);
			if (level != null && level.canvas != null) {
				return level.canvas;
			}
		} else if (!String.IsNullOrEmpty (resultTo.dailyCampaignId)) {
			DailyCampaign level = Config.Shared.GetDailyCampaignById (resultTo.dailyCampaignId);
			if (level != null && level.canvas != null) {
				return level.canvas;
			}
		}
		
		return base.GetCanvasConfig ();
	}
}
