/*
 * Turns an effect template into effect objects on a cast target. Add and AddAndReturnList first
 * let the target refresh an existing copy of the template. Only when that refresh fails does
 * AddEffects build one effect object for each section the template fills in. Add also rolls
 * against the target's resistance for the template's resistible type, while AddAndReturnList skips
 * that roll and returns the effects the target accepted. All effects from one application share a
 * stack group number taken from nextStackGroup.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

public class EffectsFactory: TileWorldComponent
{
	/// <summary>
	/// Each AddEffects call takes the current value and advances it by one, so effects created
	/// together share an id and a later application gets a new one.
	/// </summary>
	public int nextStackGroup;

	public readonly HashSet<int> TempStackGroupScan = new HashSet<int>();

	/// <summary>
	/// The entity is producer and target at once, with its own center as the target position.
	/// </summary>
	public int SelfCast(TileEntity entity, EffectTemplate effTemplate)
	{
		return Add(new CastData(entity, entity, entity.CenterPosition), effTemplate);
	}

	public int Add(CastData castData, EffectTemplate effTemplate)
	{
		var count = 0;
		// A null template does nothing, and a successful TryRefresh means the target already took
		// care of this template, so no new effects are built.
		if (effTemplate != null && !castData.Target.Effects.TryRefresh(effTemplate))
		{
			float resistance = castData.Target.Effects.GetResistance(effTemplate.resistibleType);
			// The effects are applied only when the Chance roll on the resistance value fails; a
			// roll that succeeds only logs the resistance.
			if (!World.Random.Chance(resistance))
			{
				AddEffects(castData, effTemplate);
			}
			else
			{
				TileLogger.Log(castData.Target, () => string.Format("Apply effect '{0}' was resisted due to resistance {1} = {2}", effTemplate.id, effTemplate.resistibleType, resistance));
			}
		}
		return count;
	}

	public List<EntityEffect> AddAndReturnList(CastData castData, EffectTemplate effTemplate)
	{
		var list = new List<EntityEffect>();
		// Unlike Add there is no resistance roll here, so the caller gets every effect the target
		// accepted.
		if (effTemplate != null && !castData.Target.Effects.TryRefresh(effTemplate))
		{
			AddEffects(castData, effTemplate, list);
		}
		return list;
	}

	private void AddEffects(CastData castData, EffectTemplate effTemplate, List<EntityEffect> output = null)
	{
		int stackGroup = nextStackGroup++;
		// Stamps each new effect with the shared stack group and the cast data before handing it
		// to the target; an effect goes into output only if the target's AddEffect returned true.
		Action<EntityEffect> effectFactory = effect =>
		{
			effect.StackGroup = stackGroup;
			effect.CastData = castData;
			if(castData.Target.Effects.AddEffect(effect) && output != null)
			{
				output.Add(effect);
			}
		};

		// Each section is checked on its own, so one template can yield several effects in this
		// fixed order; some sections also need a CanApply check on the cast data.
		if (effTemplate.tickingEffect != null)
		{
			effectFactory(new EntityTickerEffect(effTemplate));
		}
		if (effTemplate.stunEffect != null && EntityStunEffect.CanApply(castData))
		{
			effectFactory(new EntityStunEffect(effTemplate));
		}
		if (effTemplate.speedEffect != null && EntitySpeedEffect.CanApply(castData))
		{
			effectFactory(new EntitySpeedEffect(effTemplate));
		}
		if (effTemplate.resistEffect != null)
		{
			effectFactory(new EntityResistEffect(effTemplate));
		}
		if (effTemplate.dmgProductionModifier != null)
		{
			effectFactory(new EntityDmgModifierEffect(effTemplate, effTemplate.dmgProductionModifier, null));
		}
		if (effTemplate.dmgReceivingModifier != null)
		{
			effectFactory(new EntityDmgModifierEffect(effTemplate, null, effTemplate.dmgReceivingModifier));
		}
		if (effTemplate.areaEffect != null)
		{
			effectFactory(new EntityAreaEffect(effTemplate));
		}
		if (effTemplate.switchOwnerEffect != null && SwitchOwnerEffect.CanApply(castData))
		{
			effectFactory(new SwitchOwnerEffect(effTemplate));
		}
		if (effTemplate.preferenceEffect != null && EntityPreferenceEffect.CanApply(castData))
		{
			effectFactory(new EntityPreferenceEffect(effTemplate));
		}
		if (effTemplate.abilityOnDestroyEffect != null)
		{
			effectFactory(new EntityAbilityOnDestroyEffect(effTemplate));
		}
		if (effTemplate.elementalEffect != null)
		{
			effectFactory(new EntityElementalEffect(effTemplate));
		}
		if (effTemplate.timedAbilityEffect != null)
		{
			effectFactory(new EntityTimedAbilityEffect(effTemplate));
		}
		if (effTemplate.abilityOnHealthEffect != null)
		{
			effectFactory(new EntityAbilityOnHealthEffect(effTemplate));
		}
		if(effTemplate.modifyTagEffect != null)
		{
			effectFactory(new EntityModifyTagEffect(effTemplate));
		}
		if(effTemplate.reflectDmgEffect != null)
		{
			effectFactory(new EntityReflectDmgEffect(effTemplate));
		}
		if(effTemplate.sleepingGuardEffect != null)
		{
			effectFactory(new EntitySleepingGuardEffect(effTemplate));
		}
		if (effTemplate.disruptEffect != null)
		{
			effectFactory(new EntityDisruptionEffect(effTemplate));
		}
		if (effTemplate.bombRunnerEffect != null)
		{
			effectFactory(new FlyingBomberEffect(effTemplate));
		}
		// Health-based sections are skipped for targets whose MaxHealth is zero or less.
		if (effTemplate.bonusHealth != null && castData.Target.Status.MaxHealth > 0)
		{
			effectFactory(new EntityBonusHealthEffect(effTemplate));
		}
		if(effTemplate.absorbSpellCast != null)
		{
			effectFactory(new EntityAbsorbSpellCastEffect(effTemplate));
		}
		if(effTemplate.absorbSpellBoost != null)
		{
			effectFactory(new EntityAbsorbSpellBoostEffect(effTemplate));
		}
		if(effTemplate.timeReverser != null)
		{
			effectFactory(new EntityTimeReverserEffect(effTemplate));
		}
		if(effTemplate.minHealth != null && castData.Target.Status.MaxHealth > 0)
		{
			effectFactory(new EntityMinHealthEffect(effTemplate));
		}
		if(effTemplate.averageHealth != null && castData.Target.Status.MaxHealth > 0)
		{
			effectFactory(new EntityAverageHealthEffect(effTemplate));
		}
		if(effTemplate.rangeModifierEffect != null)
		{
			effectFactory(new EntityRangeModifierEffect(effTemplate));
		}
	}
}
