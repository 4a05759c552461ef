/*
 * Counts spells cast by the attacker side as stacks, up to a maximum, and spends one stack per
 * attack to give the fired projectile's chain extra jumps. With showStacksInMana set, the stacks
 * are mirrored as mana and shown in the entity's mana display. ChargeGained reports every stack
 * change. The SpellCasted subscription is made in SetParent and dropped in OnRemoved.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class EntityAbsorbSpellCastEffect: EntityEffect, ManaAwareEntity, ManaDisplayable
{
	public event Action<uint, uint, UnityAsset> ChargeGained;
	public event Action<int, TileEntity> ManaAdded;
	public event Action ManaChanged;

	public int Mana { get; private set; }
	public int MaxMana { get; private set; }
	
	private AbsorbSpellCastEffect eff;
	/// <summary>
	/// chains is the jump count handed to the next projectile, and stacks is the number of charged
	/// attacks left.
	/// </summary>
	private uint chains, stacks;
	private Model haveStacksOverlay;

	public EntityAbsorbSpellCastEffect(EffectTemplate effectTemplate) : base(effectTemplate)
	{
		eff = effectTemplate.absorbSpellCast;
		stacks = eff.startingStacks;
		if (eff.showStacksInMana)
		{
			Mana = (int)stacks;
			MaxMana = (int)eff.maximumStacks;
		}
	}

	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);
		var attState = World.AttackerState;
		if (attState != null)
		{
			attState.SpellCasted += HandleSpellCasted;
		}
		if (eff.showStacksInMana)
		{
			Status.ManaDisplay = this;
			World.ForEachComponent<ManaAwareWorldComponent>(w => w.RegisterManaAware(this));

			if (ManaChanged != null)
			{
				ManaChanged();
			}
		}
	}

	private void HandleSpellCasted(SpellTemplate obj)
	{
		// With addChains set, jumps build up with each spell; otherwise each spell resets them to
		// the configured value. This happens even when stacks are already at the maximum.
		if(eff.addChains)
		{
			chains += eff.chains;
		}
		else
		{
			chains = eff.chains;
		}

		if(stacks < eff.maximumStacks)
		{
			++stacks;

			if(ChargeGained != null)
			{
				ChargeGained(stacks, eff.maximumStacks, eff.absorbEffectPrefab);
			}
			if (eff.showStacksInMana)
			{
				Mana++;
				if (ManaAdded != null)
				{
					ManaAdded(1, entity);
				}
				if (ManaChanged != null)
				{
					ManaChanged();
				}
			}
		}
		// This is checked after the increment, so the first stack gained from zero swaps in the
		// first replacement primary ability.
		if (eff.newAbilities.Length > 0 && stacks == 1)
		{
			Abilities.OverridePrimaryAbility(eff.newAbilities[0]);
		}
		TileLogger.Log(this, () => "Absorb Spell Cast Stacks: " + stacks + " / " + eff.maximumStacks);
	}

	public void BoostStacksToFull()
	{
		// Each call runs the full spell-cast handling with no spell, so chains also change once
		// for every stack added.
		while(stacks < eff.maximumStacks)
		{
			HandleSpellCasted(null);
		}
	}

	public override void ProduceAttack(AttackData attackData)
	{
		base.ProduceAttack(attackData);

		if(stacks > 0 && attackData.Attacker != null)
		{
			var projectile = attackData.Attacker.FindComponent<EntityProjectile>();
			// Only a chain with at most one target so far takes the charge.
			if(projectile != null && projectile.Chain != null && projectile.Chain.Targets.Count <= 1)
			{
				projectile.Chain.AmmoLeft = chains;
				--stacks;
				if(ChargeGained != null)
				{
					ChargeGained(stacks, eff.maximumStacks, null);
				}
				if (eff.showStacksInMana)
				{
					Mana--;
					if (ManaAdded != null)
					{
						ManaAdded(-1, entity);
					}
					if (ManaChanged != null)
					{
						ManaChanged();
					}
				}
			}
		}

		// After any produced attack, the primary ability goes back to the template's first
		// ability.
		if (eff.newAbilities.Length > 0)
		{
			Abilities.OverridePrimaryAbility(Template.abilities[0]);
		}
	}

	public override void OnRemoved()
	{
		base.OnRemoved();
		if (World != null && World.AttackerState != null)
		{
			World.AttackerState.SpellCasted -= HandleSpellCasted;
		}
		if(eff.newAbilities.Length > 0)
		{
			Abilities.OverridePrimaryAbility(this.Template.abilities[0]);
		}

		if (eff.showStacksInMana && Status.ManaDisplay == this)
		{
			Status.ManaDisplay = null;
		}
	}

	/// <summary>
	/// Never takes a share of mana given by other entities.
	/// </summary>
	public bool CanAbsorbMana(TileEntity giver, int mana) { return false; }
	public void AbsorbMana(TileEntity giver, int totalManaAmount, List<ManaAwareEntity> shares) { /* Do nothing */ }
}
