/*
 * Fires abilities and self effects when the entity's health falls inside a configured range.
 * Health is checked only after an attack was received, or at once when checkImmediately is set,
 * and the number of triggers is limited by ammo.
 */
using System;
using com.torvinex.wolf.config;

public class EntityAbilityOnHealthEffect: EntityEffect
{
	private AbilityOnHealthEffect template;
	private bool invalidated;
	private uint ammoLeft;

	public EntityAbilityOnHealthEffect(EffectTemplate effectTemplate)
		: base(effectTemplate)
	{
		template = effectTemplate.abilityOnHealthEffect;
		ammoLeft = template.ammo;
		invalidated = template.checkImmediately;
		// A template ammo of zero means effectively unlimited uses.
		if(ammoLeft == 0)
		{
			ammoLeft = Int32.MaxValue;
		}
	}

	public override void Tick(float deltaTime)
	{
		base.Tick(deltaTime);

		if (invalidated)
		{
			TryCast();

			// Once the last use is spent, the effect removes itself.
			if (ammoLeft == 0)
			{
				Remove();
			}
		}
	}

	private void TryCast()
	{
		invalidated = false;
		if(ammoLeft == 0)
		{
			return;
		}
		// Health is compared as the ratio or as absolute health, depending on percentage; the
		// range is inclusive at both ends, and a missing range always matches.
		var health = template.percentage? Status.HealthRatio : Status.Health;
		if(template.healthRange == null || (health >= template.healthRange.min && health <= template.healthRange.max))
		{
			// The producer of the cast that applied this effect is the parent for the to-parent
			// and from-parent abilities.
			TileEntity effectParent = CastData.Producer;
			TileLogger.Log(this, () => "AbilityOnHealthEffect triggered: " + EffectTemplate.id + " ammoLeft=" + ammoLeft + " health=" + health + " effectParent=" + effectParent);

			if(template.abilities != null && template.abilities.Length > 0)
			{
				var castData = CastData.CreateSelfCast(entity);
				
				foreach (var ability in template.abilities)
				{
					Abilities.CastCustomAbilityImmediately(ability, castData);
				}
			}

			if(template.abilityToParent != null)
			{
				TileLogger.Log(this, () => "AbilityOnHealthEffect abilityToParent: " + template.abilityToParent);
				Abilities.TryCastAbility(template.abilityToParent, new CastData(entity, effectParent, entity.CenterPosition));
			}
			if(template.abilityFromParent != null)
			{
				TileLogger.Log(this, () => "AbilityOnHealthEffect abilityFromParent: " + template.abilityFromParent);
				effectParent.Abilities.TryCastAbility(template.abilityFromParent, new CastData(effectParent, entity, effectParent.CenterPosition));
			}

			if (template.selfEffects != null && template.selfEffects.Length > 0)
			{
				foreach (var selfEffect in template.selfEffects)
				{
					if (selfEffect != null)
					{
						World.EffectsCaster.SelfCast(entity, selfEffect);
					}
				}
			}
			// Ammo is spent only when the range matched; a failed check just clears the flag until
			// the next attack.
			--ammoLeft;
		}
	}

	public override void OnRemoved()
	{
		// A check still pending when the entity is removed gets one last chance to fire.
		if (invalidated && entity.IsRemoved)
		{
			TryCast();
		}
		base.OnRemoved();
	}

	public override void ReceiveAttack(AttackData attackData)
	{
		base.ReceiveAttack(attackData);
		invalidated = true;
	}
}
