/*
 * Tracks the attacking side's battle resources: mana, boosts, spells spent or stolen, and the
 * squads it can deploy. SetWorld applies the setup's boosts, computes starting mana from the
 * titan, boosts and perks, and registers this object as a mana receiver. Titan and boost changes
 * recompute mana and can drop the cached squad list, which SquadsGiven rebuilds lazily on its next
 * read. Replay transfer objects can be loaded into this state or filled from it, and events tell
 * listeners about mana, boost, titan, spell and squad changes.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldAttackerState : TileWorldComponent, ManaAwareWorldComponent, ManaAwareEntity
{
	public event Action TitanChanged;

	public event Action<int, TileEntity> ManaAdded;

	public event Action<int> ManaRemoved;

	public event Action<BaseBoost> BoostAdded;

	public event Action ManaGivenChanged;

	public event Action SquadsGivenChanged;

	public event Action<SpellTemplate> SpellCasted;

	/// <summary>
	/// AddMana clamps this to 0..MaxMana, while SpendSpell subtracts directly and relies on
	/// CanSpendSpell to keep it from going negative.
	/// </summary>
	private int mana;

	/// <summary>
	/// A cached squad list; null means SquadsGiven rebuilds it on the next read.
	/// PopulateFromSetupTo sets it directly from a replay and skips that rebuild.
	/// </summary>
	private List<Squad> _squadsGiven;

	/// <summary>
	/// Squads from GiveSquadsAction. They are placed after all setup-derived squads, and their ids
	/// are renumbered on each rebuild.
	/// </summary>
	private List<Squad> extraSquads = new List<Squad>();

	/// <summary>
	/// Cleared by a non-additive GiveSquadsAction, after which every rebuild holds only
	/// extraSquads. Nothing in this class sets it back to true.
	/// </summary>
	private bool useSetupSquads = true;

	public int Mana
	{
		get
		{
			return mana;
		}
		private set
		{
			mana = value;
		}
	}

	public IManaDisplay ManaDisplay;

	public int MaxMana { get; private set; }

	public List<Spell> SpellsSpent = new List<Spell>();

	public List<BaseBoost> BoostsUsed = new List<BaseBoost>();

	public int ManaSpent { get; private set; }

	public int ManaEarned { get; private set; }

	/// <summary>
	/// Filled by TryStealSpell, which only steals while this is empty, so at most one steal lands.
	/// </summary>
	public readonly List<Spell> stolenSpells = new List<Spell>();

	public override void SetWorld(TileWorld world)
	{
		// Boosts are added before the final CalcStartingMana so that their extraMana counts toward
		// starting mana.
		base.SetWorld(world);
		foreach (BaseBoost boost in base.Setup.BoostsGiven)
		{
			AddBoost(boost);
		}
		CalcStartingMana();
		RegisterManaAware(this);
	}

	/// <summary>
	/// Falls back to the titan's base rarity when the rarity id is missing or unknown. An unknown
	/// titan id is stored into the setup as null without recomputing mana. The replay's squads
	/// replace the cached list outright.
	/// </summary>
	public void PopulateFromSetupTo(BattleReplayTO replay)
	{
		if (!string.IsNullOrEmpty(replay.titanConfigId))
		{
			TitanTemplate replayTitan = Config.Shared.GetTitanById(replay.titanConfigId);
			Rarity replayRarity = Config.Shared.GetRarityById(replay.titanRarityId);
			if (replayRarity == null || string.IsNullOrEmpty(replay.titanRarityId))
			{
				if (replayTitan != null)
				{
					replayRarity = replayTitan.baseRarity;
				}
			}
			if (replayTitan != null)
			{
				ChangeTitan(replayTitan, replay.titanLevel, replayRarity);
			}
			else
			{
				base.Setup.TitanGiven = replayTitan;
				base.Setup.TitanLevel = replay.titanLevel;
				base.Setup.TitanRarity = replayRarity;
			}
		}
		foreach (string boostId in replay.boostsUsed)
		{
			BaseBoost boostById = Config.Shared.GetBoostById(boostId);
			if (boostById != null)
			{
				AddBoost(boostById);
			}
		}
		_squadsGiven = replay.squads.Select((BattleSquadTO squad) => Squad.CreateFromTO(squad)).ToList();
	}

	public BattleReplayTO PopulateToSetupTo(BattleReplayTO replay)
	{
		replay.configVersion = Config.WorldConfig.battleConfigVersion;
		replay.engineVersion = 12;
		WorldSetup setup = base.World.Setup;
		if (setup.TitanGiven != null)
		{
			replay.titanConfigId = setup.TitanGiven.id;
			replay.titanLevel = setup.TitanLevel;
			// A missing rarity is written as an empty string, not null.
			replay.titanRarityId = ((setup.TitanRarity == null) ? string.Empty : setup.TitanRarity.id);
		}
		// Reading SquadsGiven here builds the squad list if it has not been built yet.
		replay.squads = (from squad in base.World.AttackerState.SquadsGiven
			select squad.PopulateTo()).ToArray();
		replay.boostsUsed = base.World.AttackerState.BoostsUsed.ConvertAll((BaseBoost b) => b.id).ToArray();
		return replay;
	}

	public void SetTitanFromSetup()
	{
		CalcStartingMana();
	}

	/// <summary>
	/// Acts only if the titan, level or rarity differs. It then recomputes mana, tries to
	/// invalidate squads and raises TitanChanged.
	/// </summary>
	public void ChangeTitan(TitanTemplate titan, int level, Rarity titanRarity)
	{
		if (titan != base.Setup.TitanGiven || level != base.Setup.TitanLevel || titanRarity != base.Setup.TitanRarity)
		{
			base.Setup.TitanGiven = titan;
			base.Setup.TitanLevel = level;
			base.Setup.TitanRarity = titanRarity;
			CalcStartingMana();
			SetupSquadChanged();
			if (this.TitanChanged != null)
			{
				this.TitanChanged();
			}
		}
	}

	/// <summary>
	/// Moves Mana to the computed starting value by adding the difference, so clamping applies and
	/// ManaEarned grows by that delta. Example: starting mana 5, boost extraMana 2 and perk bonus 1
	/// with Mana 0 give AddMana(8). With MaxMana 6, Mana becomes 6 but ManaEarned rises by 8.
	/// Without a titan, nothing changes.
	/// </summary>
	private void CalcStartingMana()
	{
		TitanTemplate titanGiven = base.Setup.TitanGiven;
		if (titanGiven != null)
		{
			MaxMana = TitanUtils.GetMaxMana(titanGiven, base.Setup.TitanLevel);
			int startingMana = TitanUtils.GetStartingMana(titanGiven, base.Setup.TitanLevel);
			foreach (BattleSetupBoost boost in GetAllSetupBoostsUsed())
			{
				startingMana += boost.extraMana;
			}
			if (base.Setup.Attacker.Perks != null)
			{
				TitanElementType elementType = titanGiven.elementType;
				int titanModifierValue = base.Setup.Attacker.Perks.GetTitanModifierValue(PerkModifierType.DailyElementBonusMana, elementType);
				startingMana += titanModifierValue;
			}
			// ManaGivenChanged fires before Mana is updated.
			if (this.ManaGivenChanged != null)
			{
				this.ManaGivenChanged();
			}
			AddMana(startingMana - Mana);
		}
	}

	/// <summary>
	/// Builds squads in this order: a donated-troop portal, a titan squad (override or roost), perk
	/// squads, boost squads, setup squads, then extraSquads. Ids are assigned sequentially from 1.
	/// Example: a portal, a titan and two setup squads get ids 1, 2, 3 and 4.
	/// </summary>
	public List<Squad> SquadsGiven
	{
		get
		{
			if (_squadsGiven == null)
			{
				_squadsGiven = new List<Squad>();
				// The empty list stays cached, so later reads also return it empty until something
				// clears _squadsGiven.
				if (!base.World.Setup.GetSquadsFromUser)
				{
					Logger.Error(20, "Squad given is blank because GetSquadsFromUser is not set. Are you not populating the BattleReplayTO ?");
					return _squadsGiven;
				}
				int squadIndex = 0;
				UserProfile userProfile = Owners.UserOwner.PlayerInfo.Profile as UserProfile;
				if (useSetupSquads)
				{
					// Without a user profile, the portal, titan and perk squads are skipped, but
					// boost and setup squads are still added.
					if (userProfile != null)
					{
						if (base.Setup.CanUseDonatedTroops)
						{
							List<TroopDonationTO> unSpentReceivedTroops = userProfile.DonatedTroops.GetUnSpentReceivedTroops();
							if (unSpentReceivedTroops.Count > 0)
							{
								AlliancePortalTemplate userPortalTemplate = userProfile.DonatedTroops.GetUserPortalTemplate();
								if (userPortalTemplate != null && userPortalTemplate.banner != null)
								{
									_squadsGiven.Add(new Squad(BattleSquadTO.DeployType.TroopPortal, userPortalTemplate.banner, ++squadIndex)
									{
										Donations = unSpentReceivedTroops
									});
								}
							}
						}
						if (base.Setup.TitanTroopOverride != null)
						{
							_squadsGiven.Add(new Squad(BattleSquadTO.DeployType.Titan, base.Setup.TitanTroopOverride.Banner, ++squadIndex)
							{
								TitanForTroop = base.Setup.TitanTroopOverride.TitanForTroop,
								TitanTroopLevel = base.Setup.TitanTroopOverride.TitanTroopLevel,
								TitanTroopAbilityCooldown = base.Setup.TitanTroopOverride.TitanTroopAbilityCooldown
							});
						}
						else
						{
							TileEntity titanBattleRoost = userProfile.EntitiesOwner.TitanBattleRoost;
							// The roost titan counts only while the roost is not being built.
							if (titanBattleRoost != null && titanBattleRoost.TitanJunction.Titan != null && !titanBattleRoost.Building.BeingBuilt)
							{
								TitanTemplate titan = titanBattleRoost.TitanJunction.Titan;
								if (titan.battleTroop != null && titan.battleTroopBanner != null)
								{
									_squadsGiven.Add(new Squad(BattleSquadTO.DeployType.Titan, titan.battleTroopBanner, ++squadIndex)
									{
										TitanForTroop = titan,
										TitanTroopLevel = userProfile.Titans.GetTitanLevel(titan),
										TitanTroopAbilityCooldown = titanBattleRoost.TemplateAsBuilding.titanBattleTroopChargeTime
									});
								}
							}
						}
						if (base.Setup.Attacker.Perks != null)
						{
							List<TroopModifierPerk> activeOffensiveSquadPerks = base.Setup.Attacker.Perks.GetActiveOffensiveSquadPerks();
							foreach (TroopModifierPerk perk in activeOffensiveSquadPerks)
							{
								_squadsGiven.Add(new Squad(BattleSquadTO.DeployType.Perk, perk.banner, ++squadIndex)
								{
									Perk = perk
								});
							}
						}
					}
					foreach (BaseBoost boost in BoostsUsed)
					{
						BattleSetupBoost battleSetupBoost = boost as BattleSetupBoost;
						if (battleSetupBoost != null && battleSetupBoost.extraSquad != null && battleSetupBoost.extraSquadBanner != null)
						{
							_squadsGiven.Add(new Squad(BattleSquadTO.DeployType.Boost, battleSetupBoost.extraSquadBanner, ++squadIndex)
							{
								BoostSquad = battleSetupBoost
							});
						}
					}
					// Overwrites the ids of the setup's own squad objects in place on every
					// rebuild.
					base.Setup.SquadsGiven.ForEach(delegate(Squad s)
					{
						s.Id = ++squadIndex;
					});
					_squadsGiven.AddRange(base.Setup.SquadsGiven);
				}
				extraSquads.ForEach(delegate(Squad s)
				{
					s.Id = ++squadIndex;
				});
				_squadsGiven.AddRange(extraSquads);
			}
			return _squadsGiven;
		}
	}

	/// <summary>
	/// Invalidates squads only before a battle director exists, during defense viewing, or under a
	/// tutorial script. Otherwise it logs an error and keeps the cache.
	/// </summary>
	public void SetupSquadChanged()
	{
		if (!base.World.Setup.GetSquadsFromUser)
		{
			return;
		}
		if (base.World.BattleDirector == null || base.World.BattleDirector.Stage == BattleStage.DEFENSE_VIEWING || base.World.Setup.HasTutorialScript())
		{
			_squadsGiven = null;
			if (this.SquadsGivenChanged != null)
			{
				this.SquadsGivenChanged();
			}
		}
		else
		{
			Logger.ErrorCh("tileworld", 20, "Trying to change squad after battle is started");
		}
	}

	/// <summary>
	/// With add false, this replaces everything: setup squads are disabled and earlier extras are
	/// cleared. The placeholder id 0 is renumbered on rebuild. It invalidates regardless of battle
	/// stage.
	/// </summary>
	public void GiveSquadsAction(GiveSquadsAction action)
	{
		if (action.troop == null || action.banner == null)
		{
			return;
		}
		Logger.InfoCh("actions", "GiveSquadsAction troop:" + action.troop.id + " banner:" + action.banner.id);
		if (!action.add)
		{
			useSetupSquads = false;
			extraSquads.Clear();
		}
		extraSquads.Add(new Squad(BattleSquadTO.DeployType.TroopPortal, action.banner, 0)
		{
			PortalTroop = action.troop
		});
		_squadsGiven = null;
		if (this.SquadsGivenChanged != null)
		{
			this.SquadsGivenChanged();
		}
	}

	private List<BattleSetupBoost> GetAllSetupBoostsUsed()
	{
		return BoostsUsed.FindAll((BaseBoost b) => b is BattleSetupBoost).ConvertAll((BaseBoost b) => b as BattleSetupBoost);
	}

	/// <summary>
	/// Only one BattleSetupBoost is kept, and a new one replaces the earlier one. Other boost types
	/// accumulate. Squads are invalidated only for size or extra-squad boosts, while mana is
	/// recomputed for every setup boost.
	/// </summary>
	public void AddBoost(BaseBoost boost)
	{
		if (boost is BattleSetupBoost)
		{
			BaseBoost baseBoost = BoostsUsed.Find((BaseBoost b) => b is BattleSetupBoost);
			if (baseBoost != null)
			{
				BoostsUsed.Remove(baseBoost);
			}
		}
		BoostsUsed.Add(boost);
		if (boost is BattleSetupBoost)
		{
			BattleSetupBoost battleSetupBoost = boost as BattleSetupBoost;
			if (battleSetupBoost.allSquadsSizeBoost > 0)
			{
				SetupSquadChanged();
			}
			if (battleSetupBoost.extraSquad != null && battleSetupBoost.extraSquadBanner != null)
			{
				SetupSquadChanged();
			}
			CalcStartingMana();
		}
		if (this.BoostAdded != null)
		{
			this.BoostAdded(boost);
		}
	}

	/// <summary>
	/// Sums the positive allSquadsSizeBoost values across all used boosts.
	/// </summary>
	public int GetSquadSizeBoostAmount()
	{
		int squadSizeBoost = 0;
		foreach (BaseBoost boost in BoostsUsed)
		{
			BattleSetupBoost battleSetupBoost = boost as BattleSetupBoost;
			if (battleSetupBoost != null && battleSetupBoost.allSquadsSizeBoost > 0)
			{
				squadSizeBoost += battleSetupBoost.allSquadsSizeBoost;
			}
		}
		return squadSizeBoost;
	}

	/// <summary>
	/// Ignores components that are already registered.
	/// </summary>
	public void RegisterManaAware(ManaAwareEntity component)
	{
		if (!manaAwareEntities.Contains(component))
		{
			manaAwareEntities.Add(component);
		}
	}

	public void UnregisterManaAware(ManaAwareEntity component)
	{
		manaAwareEntities.Remove(component);
	}

	private List<ManaAwareEntity> manaAwareEntities = new List<ManaAwareEntity>();

	/// <summary>
	/// Only mana from givers that are not friendly to the user owner is shared. Eligible absorbers
	/// are collected first, and each gets the full amount plus the whole list as its shares.
	/// </summary>
	public void GiveOffMana(TileEntity giver, int mana)
	{
		if (!giver.Owner.IsFriendly(Owners.UserOwner))
		{
			List<ManaAwareEntity> list = manaAwareEntities.FindAll((ManaAwareEntity e) => e.CanAbsorbMana(giver, mana));
			foreach (ManaAwareEntity item in list)
			{
				item.AbsorbMana(giver, mana, list);
			}
		}
	}

	public bool CanAbsorbMana(TileEntity giver, int mana)
	{
		return true;
	}

	/// <summary>
	/// Ignores shares and takes the full amount. Zero is skipped, so no empty ManaAdded event
	/// fires.
	/// </summary>
	public void AbsorbMana(TileEntity giver, int totalManaAmount, List<ManaAwareEntity> shares)
	{
		if (totalManaAmount != 0)
		{
			AddMana(totalManaAmount, giver);
		}
	}

	/// <summary>
	/// ManaEarned counts the raw amount, including any excess lost to clamping. Example: with Mana
	/// 9 and MaxMana 10, adding 3 gives Mana 10 and ManaEarned +3.
	/// </summary>
	public void AddMana(int manaEarned, TileEntity giver = null)
	{
		ManaEarned += manaEarned;
		Mana = Mathf.Clamp(Mana + manaEarned, 0, MaxMana);
		if (this.ManaAdded != null)
		{
			this.ManaAdded(manaEarned, giver);
		}
	}

	public bool SquadsLeftToSpend()
	{
		return SquadsGiven.Any((Squad s) => s.State != Squad.SquadSpendState.Spent);
	}

	/// <summary>
	/// On success it records the spell, deducts its cost, then raises ManaRemoved before
	/// SpellCasted. On failure it logs the spell id and current mana to the session.
	/// </summary>
	public bool SpendSpell(Spell spell)
	{
		if (CanSpendSpell(spell))
		{
			SpellsSpent.Add(spell);
			Mana -= spell.Template.mana;
			ManaSpent += spell.Template.mana;
			if (this.ManaRemoved != null)
			{
				this.ManaRemoved(spell.Template.mana);
			}
			if (this.SpellCasted != null)
			{
				this.SpellCasted(spell.Template);
			}
			return true;
		}
		base.World.WorldSession.RecordLog("FAILED spell: {0}, {1} mana.", spell.Template.id, Mana);
		return false;
	}

	public bool CanSpendSpell(Spell spell)
	{
		return Mana >= spell.Template.mana;
	}

	public void TryStealSpell(AbilityTemplate ability, CastData castData)
	{
		// The number of spells to steal is zero when the ability has no steal data.
		uint spellsToSteal = ((ability == null || ability.stealTowerSpell == null) ? 0u : ability.stealTowerSpell.numOfSpellsToSteal);
		if (spellsToSteal <= 0)
		{
			return;
		}
		EntityTitanJunction titanJunction = castData.Target.TitanJunction;
		if (titanJunction != null && titanJunction.Titan != null && stolenSpells.Count == 0)
		{
			TitanTemplate titan = titanJunction.Titan;
			int defenderTitanLevel = base.World.Setup.GetDefenderTitanLevel(titan.id);
			base.World.WorldSession.RecordLog("SS {0}:{1} x{2}", titan.id, defenderTitanLevel, ability.stealTowerSpell.numOfSpellsToSteal);
			// Stolen level is the source spell's level plus the offset, floored at 1. Example:
			// level 3 with offset -5 gives 1.
			int stolenSpellLevel = 1;
			if (castData.SourceSpell != null)
			{
				stolenSpellLevel = Mathf.Max(1, castData.SourceSpell.Level + ability.stealTowerSpell.spellLevelOffest);
			}
			// Takes the first N spells from the defender titan's list at base rarity and
			// overwrites the level on each one.
			List<Spell> spells = TitanUtils.GetSpells(titan, defenderTitanLevel, titan.baseRarity, false);
			for (int i = 0; i < spellsToSteal && i < spells.Count; i++)
			{
				Spell spell = spells[i];
				spell.Level = stolenSpellLevel;
				stolenSpells.Add(spell);
			}
			// Reuses TitanChanged so listeners refresh the available spells.
			if (this.TitanChanged != null)
			{
				this.TitanChanged();
			}
		}
	}
}
