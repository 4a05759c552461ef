/*
 * Casts the template's on-destroy abilities when its entity is removed while dead, and changes the
 * mana a building produces by a bonus.
 */
using com.torvinex.wolf.config;

public class EntityAbilityOnDestroyEffect : EntityEffect
{
	private AbilityOnDestroyEffect eff;

	public EntityAbilityOnDestroyEffect(EffectTemplate effectTemplate)
		: base(effectTemplate)
	{
		if (effectTemplate != null)
		{
			eff = effectTemplate.abilityOnDestroyEffect;
		}
	}

	public override void OnRemoved()
	{
		if (eff != null && entity.Status.Dead)
		{
			// With useOriginalCaster set and cast data present, the original cast is cloned for
			// this entity; otherwise the entity casts on itself.
			var castDataCopy = eff.useOriginalCaster && this.CastData != null ? this.CastData.CloneFor(entity) : CastData.CreateSelfCast(entity);

			foreach (var ability in eff.abilities)
			{
				// An ability with a cast time is delayed by a coroutine, started on the producer's
				// owner, that yields the cast time before casting.
				if (ability.castTime > 0)
				{
					castDataCopy.Producer.Owner.StartTask(CastAfterCastTime(ability, castDataCopy));
				}
				else
				{
					Abilities.CastCustomAbilityImmediately(ability, castDataCopy);
				}
			}
		}
		
		base.OnRemoved();
	}

	System.Collections.IEnumerator CastAfterCastTime(AbilityTemplate a, CastData castData)
	{
		yield return a.castTime;
		Abilities.CastCustomAbilityImmediately(a, castData);
	}

	public override int GetManaProduced(int current)
	{
		int value = current;
		int bonusMana = 0;
		// eff is null when the template has no on-destroy section, as in OnRemoved.
		if (eff != null && eff.bonusManaOnDestruction > 0)
		{
			bonusMana = (int)eff.bonusManaOnDestruction;
			if (eff.isNegative)
			{
				bonusMana *= -1;
			}
		}
		// The bonus counts only for building templates with positive mana: bonusManaOnDestruction
		// 5 with isNegative set turns a current 20 into 15.
		if (bonusMana != 0)
		{
			var techTempl = entity.TemplateAsBuilding;
			if (techTempl != null && techTempl.mana > 0)
			{
				value += bonusMana;
			}
		}
		return value;
	}
}
