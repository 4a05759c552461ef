/*
 * Changes attack damage through two optional modifiers. The produce modifier adjusts attacks the
 * entity makes, and the receive modifier adjusts attacks it takes. Each applies only to positive
 * damage that passes its damage-type and tag filters. The produce modifier can also heal the
 * entity by a share of the damage after the change.
 */
using System;
using com.torvinex.wolf.config;

/// <summary>
/// Raises or lowers the damage the entity deals (production) or takes (receiving), optionally
/// only for some damage types and targets, and may heal the attacker by a share of it.
/// </summary>
public class EntityDmgModifierEffect : EntityEffect
{
    private readonly DamageModifierEffect produce;
    private readonly DamageModifierEffect receive;

    public EntityDmgModifierEffect(EffectTemplate template, DamageModifierEffect produce, DamageModifierEffect receive) : base(template)
    {
        this.produce = produce;
        this.receive = receive;
    }

    private static bool Applies(DamageModifierEffect mod, AttackData attack, TileEntity other)
    {
        // An empty filter array matches everything. A non-empty tag filter needs the other entity
        // to exist and carry one of the tags. Zero damage is never changed.
        return attack.Damage > 0f
            && (mod.damageTypes.Length == 0 || Array.IndexOf(mod.damageTypes, attack.Type) >= 0)
            && (mod.targetTypes.Length == 0 || (other != null && other.HasAnyTag(mod.targetTypes)));
    }

    private static void Modify(DamageModifierEffect mod, AttackData attack)
    {
        // Additive modifiers add the value and others multiply by it. Damage 40 with value 1.5
        // becomes 60, and additive -15 makes it 25. Negative results clamp to 0.
        attack.Damage = mod.additive ? attack.Damage + mod.value : attack.Damage * mod.value;
        if (attack.Damage < 0f)
        {
            attack.Damage = 0f;
        }
    }

    public override void ProduceAttack(AttackData attackData)
    {
        if (produce != null && Applies(produce, attackData, attackData.Target))
        {
            Modify(produce, attackData);
            if (produce.lifeSteal > 0f && !entity.IsRemoved)
            {
                // Life steal uses the already-changed damage, so 60 damage with lifeSteal 0.1
                // heals 6.
                Status.SetHealth(Status.Health + attackData.Damage * produce.lifeSteal);
            }
        }
    }

    public override void ReceiveAttack(AttackData attackData)
    {
        // For received attacks the tag filter checks the attacker, not the target.
        if (receive != null && Applies(receive, attackData, attackData.Attacker))
        {
            Modify(receive, attackData);
        }
    }
}
