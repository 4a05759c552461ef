/*
 * Base description of a tile world before it is built: map size, the two player slots, the layout,
 * factory and session types, squads, titan, boosts, time limit, raid data, rewards and display
 * flags. Subclasses fill these in their constructors, report their WorldType and BattleType, and
 * add world components in AttachWorldComponents, which also stores the TileWorld later used for
 * event reward boosts. CopyTo moves shared settings onto another setup. Several getters choose
 * between override values, tutorial defaults and the defender's profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

public abstract class WorldSetup {
	/// <summary>
	/// Players at index 0 is the defender and index 1 the attacker; the Attacker and Defender
	/// properties read through these indices.
	/// </summary>
	public const int DEFENDER_IDX = 0;
	public const int ATTACKER_IDX = 1;
	public const string HOME_CANVAS_ID = "home";
	public const string PVP_CANVAS_ID = "pvp";
	
	public int Width = 40;
	public int Height = 40;
	
	/// <summary>
	/// The field is readonly, so CopyTo refills it in place, while the constructor swaps in the
	/// caller's list when one is given.
	/// </summary>
	public readonly List<WorldPlayerInfo> Players = new List<WorldPlayerInfo> ();
	
	public VillageLayout Layout;
	
	public Type Factory;
	public Type WorldSession;
	
	public WorldPlayerInfo UserPlayer;
	
	public int MaxDeployabilityGridCycle = 60;
	
	public bool GetSquadsFromUser;
	
	public WorldTrigger[] Triggers = new WorldTrigger[0];
	
	public List<Squad> SquadsGiven = new List<Squad> ();
	public List<TroopTemplate> TroopsAvailable = new List<TroopTemplate> ();
	public TitanTemplate TitanGiven;
	public Rarity TitanRarity;
	public int TitanLevel = 1;
	public Squad TitanTroopOverride;
	
	public List<BaseBoost> BoostsGiven = new List<BaseBoost> ();
	/// <summary>
	/// This 180 seconds is replaced in the constructor by Config.WorldConfig.battleSecondsGiven.
	/// </summary>
	public float SecondsGiven = 180f;
	
	public RaidableTO Raidable;
	
	public BattleSetupRewards Rewards;
	
	public bool IsUserHomeworld;
	
	public bool ShowUIOverlays = false;
	public bool ShowManaTargetOverlays = false;
	
	public bool CanHaveUpgradingState = true;
	public bool CanHaveObstacles = true;
	public bool ShowResultScreen = true;
	public bool CanUseDonatedTroops = false;
	public bool CanUseBoosts = false;
	
	public int TitanStars = 0;
	
	/// <summary>
	/// When set, these levels take priority in GetDefenderTitanLevel and
	/// GetEffectiveDefenderTitanLevels.
	/// </summary>
	private TitanLevelsTO overrideDefenderTitanLevels;
	
	private TileWorld tileWorld;
	
	public DateTime? SnapshotTimestamp = null;
	
	public WorldSetup (VillageLayout layout = null, List<WorldPlayerInfo> players = null)
	{
		if (layout == null) {
			Layout = new VillageLayout (Config.GameHandle.Root);
		} else {
			Layout = layout;
		}
		
		if (players == null) {
			// Creates the defender at index 0 and the attacker at index 1, each with its own
			// colour and no profile.
			for (int i = 0; i < 2; i++) {
				var player = new WorldPlayerInfo (i, null);
				player.Color = i == 0 ? new Color (0.8f, 0.33f, 0.33f) : new Color (0.33f, 0.33f, 0.8f);
				Players.Add (player);
			}
		} else {
			Players = players;
		}
		
		SecondsGiven = Config.WorldConfig.battleSecondsGiven;
		
		// The user defaults to the defender slot. Replay and visit setups reassign it after this
		// runs.
		UserPlayer = Players [0];
		
		Rewards = new BattleSetupRewards ();
	}

	public virtual void AttachWorldComponents (TileWorld world)
	{
		// The shown overrides call this first, which sets tileWorld;
		// GetAttackerRewardResourcesForDisplay later passes tileWorld to the event boost lookup.
		tileWorld = world;
	}
	
	public virtual void OnTileWorldInitialised (TileWorld world)
	{
	
	}

	/// <summary>
	/// Canvas and visit worlds count as peaceful, and ShouldViewRegisterModels depends on this.
	/// </summary>
	public bool IsPeaceful
	{
		get {
			var worldType = GetWorldType ();
			
			return worldType == WorldType.CanvasWorldType || worldType == WorldType.VisitWorldType;
		}
	}
	
	public WorldPlayerInfo GetPlayer (int index)
	{
		// An index past the end gives null instead of throwing, so Attacker is null when fewer
		// than two players were supplied.
		if (index >= Players.Count) {
			return null;
		}
		
		return Players [index];
	}
	
	public WorldPlayerInfo Attacker
	{
		get {
			return GetPlayer (ATTACKER_IDX);
		}
	}
	
	public WorldPlayerInfo Defender
	{
		get {
			return GetPlayer (DEFENDER_IDX);
		}
	}

	public virtual int GetDefenderTitanLevel (string titanId)
	{
		// Checks in priority order: override levels, then a tutorial script, then the defender
		// profile. When overrides exist but lack this titan, the result is 0 because the later
		// branches are skipped. It is also 0 with no overrides, no tutorial and no profile.
		if (overrideDefenderTitanLevels != null) {
			var titanLvl = Array.Find (overrideDefenderTitanLevels.levels, t => t.titanId == titanId);
			if (titanLvl != null) {
				return titanLvl.level;
			}
		} else if (HasTutorialScript ()) {
			Logger.InfoCh ("tileworld", "Tutorial battle, assuming tital def level is 1 for " + titanId);
			return 1;
		} else if (Defender.Profile != null) {
			return Defender.Profile.Titans.GetTitanLevel (titanId);
		}
		
		return 0;
	}
	
	public void SetOverrideDefenderTitanLevels (TitanLevelsTO value)
	{
		overrideDefenderTitanLevels = value;
	}
	
	/// <summary>
	/// Uses the same priority without the tutorial case: overrides first, then the defender
	/// profile's extra data, otherwise null.
	/// </summary>
	public TitanLevelsTO GetEffectiveDefenderTitanLevels ()
	{
		if (overrideDefenderTitanLevels != null) {
			return overrideDefenderTitanLevels;
		}
		
		if (Defender != null && Defender.Profile != null && Defender.Profile.profileExtraTo != null) {
			return Defender.Profile.profileExtraTo.titanLevels;
		}
		
		return null;
	}
	
	public virtual TitanBrowserSettings GetTitanBrowserSettings ()
	{
		TitanBrowserSettings settings = new TitanBrowserSettings ();
		settings.SelectedTitanId = TitanGiven != null ? TitanGiven.id : null;
		settings.EventTitansFirst = true;
		settings.SortByLastUsed = true;

		// Only PVP relic-war battles change the defaults. The description text is set, and if the
		// war allows each titan only once, the attacker's earlier titan use is attached.
		if(this is PVPWorldSetup)
		{
			var pvpWorldSetup = this as PVPWorldSetup;
			if (pvpWorldSetup.battleType == BattleType.BTWar && pvpWorldSetup.ContestType == ContestType.RelicWar) {
				var war = Session.Instance.Contests.GetWarStage (RelicUtils.GetContestTypeFromBattleSetup(this));
					
				if (RelicUtils.ContestUsesTitanOnlyOnce(war)) {
					settings.UseTitanOnce = true;
					settings.UsedTitans = war.GetAllTitansUsedData(Attacker.Clide, Attacker.Alliance);
				}
					
				settings.BrowserDescText = Lang.Tran("titan-select-relic-wars-desc", "Ancients can only be used ONCE in Relic Wars");
			}
		}
		
		return settings;
	}

	public virtual int GetUserTitanLevel (string titanId)
	{
		return Session.Instance.Profile.Titans.GetTitanLevel (titanId);
	}
	
	public virtual Rarity GetUserTitanRarity (string titanId)
	{
		return Session.Instance.Profile.Titans.GetTitanRarity (titanId);
	}

	public virtual bool HasTutorialScript ()
	{
		return Triggers != null && Triggers.Length > 0;
	}
	
	public abstract WorldType GetWorldType();
	public abstract BattleType GetBattleType();
	
	public virtual CanvasConfig GetCanvasConfig ()
	{
		return Config.Shared.GetCanvaseById (PVP_CANVAS_ID) ?? Config.SharedBaked.GetCanvaseById (PVP_CANVAS_ID);
	}
	
	public float GetOffenceBonusResourceMultiplier(ResourceType res)
	{
		// Only Gold can get a bonus; any other resource, or an attacker without perks, gives 0.
		// For Gold, the perks' OffensiveGoldBonus is applied through GetAddedValue to a base of 0.
		float multiplier = 0.0f;
		
		var attacker = Attacker;
				
		if (res == ResourceType.Gold) {	
			var perks = attacker != null ? attacker.Perks : null;
				
			if (perks != null) {
				multiplier = perks.GetAddedValue (PerkModifierType.OffensiveGoldBonus, multiplier);
			}
		}
		return multiplier;
	}

	/// <summary>
	/// Copies are shallow: Layout, Rewards, SquadsGiven and TroopsAvailable end up shared by both
	/// setups, while Players is copied element by element into the target's own list. Fields not
	/// assigned here, such as Triggers, BoostsGiven, SecondsGiven and CanHaveObstacles, keep the
	/// target's values.
	/// </summary>
	public virtual void CopyTo(WorldSetup target) {
		target.Width = Width;
		target.Height = Height;
		
		target.Players.Clear ();
		target.Players.AddRange (Players);
		
		target.UserPlayer = UserPlayer;
		
		target.SquadsGiven = SquadsGiven;
		target.TitanGiven = TitanGiven;
		target.TitanLevel = TitanLevel;
		target.TitanRarity = TitanRarity;
		
		target.Layout = Layout;
		target.Rewards = Rewards;
		target.TroopsAvailable = TroopsAvailable;
		
		target.Raidable = Raidable;
		
		target.IsUserHomeworld = IsUserHomeworld;
		target.CanHaveUpgradingState = CanHaveUpgradingState;
		target.ShowUIOverlays = ShowUIOverlays;
		
		target.TitanStars = TitanStars;
		target.overrideDefenderTitanLevels = overrideDefenderTitanLevels;
	}
	
	public int FindTotalResourceGivenToRaid (ResourceType type)
	{
		return FindTotalRaidable (Raidable, type);
	}
	
	/// <summary>
	/// Sums matching amounts across every building. Two buildings holding 100 and 50 of the type
	/// give 150, and a null raidable gives 0.
	/// </summary>
	public static int FindTotalRaidable(RaidableTO raidable, ResourceType type) {
		int total = 0;
		
		if (raidable != null) {
			foreach (RaidableBuildingTO building in raidable.buildings) {
				foreach (Resource resource in building.resource) {
					if (resource.type == type) {
						total += resource.amount;
					}
				}
			}
		}
		
		return total;
	}
	
	public virtual List<Resource> GetAttackerRewardResourcesForDisplay (bool won = true, bool bonus = false)
	{
		// With no rewards set, an empty list is returned.
		if (Rewards == null) {
			return new List<Resource> ();
		}
		
		
		// GetList builds a new list, so event boosts added below leave the stored rewards as
		// they are.
		List<Resource> resources = won ? Rewards.WinningResources.GetList() : Rewards.LosingResources.GetList();
		
		// Event boosts are only shown for a win when the bonus view is requested.
		if (won && bonus) {
			Resource[] eventBoosts = ResourceDropEventUtils.GetEventResourceBoosts(tileWorld);
			
			foreach (Resource boost in eventBoosts) {
				resources.Add(boost);
			}
		}
		
		if (resources != null && this is PVPWorldSetup) {
			var pvpWorldSetup = this as PVPWorldSetup;
			
			// In contest-node or war battles with a war stage in progress, ContestPoints equal to
			// the reward in the contest's currency are also shown; 200 of that currency adds 200
			// ContestPoints.
			if (!String.IsNullOrEmpty (pvpWorldSetup.ContestNodeId) || pvpWorldSetup.battleType == BattleType.BTWar) {
				
				var war = Session.Instance.Contests.GetWarStage (RelicUtils.GetContestTypeFromBattleSetup(this));
				
				if (war is WarStageInProgress) {
					var bonusResource = resources.Find (r => r.type == war.ContestTemplate.currency);
					
					if (bonusResource != null && bonusResource.amount > 0) {
						//We don't want to add to the node result config so copy the list
						resources = new List<Resource> (resources);
						
						resources.Add (ConfigUtils.CreateResource (ResourceType.ContestPoints, bonusResource.amount));
					}
				}
			}
		}
		
		return resources;
	}
	
	/// <summary>
	/// Peaceful worlds do not register view models.
	/// </summary>
	public virtual bool ShouldViewRegisterModels()
	{
		return !IsPeaceful;
	}
	
	/// <summary>
	/// Captures only the titan id and the squads, converted through TileWorldUtils.
	/// </summary>
	public BattleSetupTO PopulateToTO ()
	{
		return new BattleSetupTO () {
			titanId = TitanGiven != null ? TitanGiven.id : null,
			squads = TileWorldUtils.ConvertToSquadTo (SquadsGiven)
		};
	}
	
	public virtual float[] GetPathfinderRadiuses ()
	{
		// An empty radius config falls back to {0, 1}. Otherwise ToArray returns a new array, so
		// callers can change it without touching the config.
		if (Config.Shared.battleConfig.collidableRadiusRanges.Length < 1) {
			return new float[] {0f, 1f};
		}
		
		var sizes = Config.Shared.battleConfig.collidableRadiusRanges;
		var cred = sizes.ToArray();
		return cred;
	}
	
	public BattleResultTO PopulateToBattleResult (TileWorld world)
	{
		BattleResultTO result = new BattleResultTO ();
		// The result only carries what an InputRecorder fills in; a world without one gives a
		// blank BattleResultTO.
		InputRecorder recorder = world.FindComponent<InputRecorder> ();
		
		if (recorder != null) {
			recorder.PopulateToTO (result);
		}
		
		return result;
	}
	
	/// <summary>
	/// Replaces any earlier triggers instead of appending. HasTutorialScript becomes true once a
	/// non-empty array is set.
	/// </summary>
	public void AddTriggers (WorldTrigger[] triggerTos)
	{
		Triggers = triggerTos;
	}
}

/// <summary>
/// Holds the rewards for both battle outcomes, which GetAttackerRewardResourcesForDisplay reads.
/// </summary>
public class BattleSetupRewards {
	public ClientChestTemplate WinningChest;
	
	public BattleSetupRewards ()
	{
		WinningResources = new StoredResources ();
		// NegativeAllowed lets either reward set hold amounts below zero.
		WinningResources.NegativeAllowed = true;
		
		LosingResources = new StoredResources ();
		LosingResources.NegativeAllowed = true;
	}
	
	/// <summary>
	/// The private setters mean both StoredResources instances are created once in the constructor
	/// and stay the same for the object's lifetime.
	/// </summary>
	public StoredResources WinningResources
	{
		get;
		private set;
	}
	
	public StoredResources LosingResources
	{
		get;
		private set;
	}
}
