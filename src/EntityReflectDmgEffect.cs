/*
 * Sends a share of incoming damage back to the attacker as a new damage cast marked IsReflecting.
 * Damage types, attacker tags and distance filter which hits are reflected.
 */
using System;
using com.torvinex.wolf.config;

/// <summary>Sends a share of the damage taken back to a nearby attacker.</summary>
public class EntityReflectDmgEffect : EntityEffect
{
    private readonly ReflectDmgEffect reflect;

    public EntityReflectDmgEffect(EffectTemplate template) : base(template)
    {
        reflect = template.reflectDmgEffect;
    }

    public override void ReceiveAttack(AttackData attackData)
    {
        TileEntity attacker = attackData.Attacker;
        // The IsReflecting check stops a reflected hit from being reflected again, so two
        // reflectors cannot bounce damage forever.
        if (attackData.Damage <= 0f || attackData.CastData == null || attackData.CastData.IsReflecting || attacker == null || attacker.IsRemoved || attacker == entity)
        {
            return;
        }
        // Empty type or tag lists and a maxDistance of 0 each mean no restriction.
        if ((reflect.damageTypes.Length > 0 && Array.IndexOf(reflect.damageTypes, attackData.Type) < 0)
            || (reflect.targetTags.Length > 0 && !attacker.HasAnyTag(reflect.targetTags))
            || (reflect.maxDistance > 0f && Position.GetDistanceToOuter(attacker) > reflect.maxDistance))
        {
            return;
        }
        CastData back = new CastData(entity, attacker, attacker.CenterPosition);
        back.IsReflecting = true;
        // Min and max are set equal: for example, 200 damage at a percentage of 0.25 gives 50 for
        // both.
        DamageInfo info = new DamageInfo(Config.GameHandle.Root) { min = attackData.Damage * reflect.percentage, type = attackData.Type };
        info.max = info.min;
        Caster.DoDamage(back, info);
    }
}
