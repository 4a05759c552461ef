/*
 * Applies one resistance modifier to the listed damage types and effect stack keys. It folds that
 * modifier into a running value passed from effect to effect, and scales down incoming damage of
 * the listed types.
 */
using System;
using com.torvinex.wolf.config;

/// <summary>Resistance to damage types and to effects of given stack keys.</summary>
public class EntityResistEffect : EntityEffect
{
    private readonly ResistEffect resist;

    public EntityResistEffect(EffectTemplate template) : base(template)
    {
        resist = template.resistEffect;
    }

    private float Combine(float current)
    {
        // Multiplicative stacking combines the unresisted parts: an existing 0.2 with a modifier
        // of 0.5 gives 1 - 0.8 × 0.5 = 0.6. Additive stacking would give 0.7.
        return resist.multiplicative ? 1f - (1f - current) * (1f - resist.modifier) : current + resist.modifier;
    }

    public override float GetResistance(string resistType, float current)
    {
        return Array.IndexOf(resist.resistTypes, resistType) >= 0 ? Combine(current) : current;
    }

    public override float GetEffectResistance(string stackKey, float current)
    {
        return Array.IndexOf(resist.effectStackKeys, stackKey) >= 0 ? Combine(current) : current;
    }

    public override void ReceiveAttack(AttackData attackData)
    {
        if (attackData.Damage > 0f && attackData.DmgInfo != null && Array.IndexOf(resist.resistTypes, attackData.Type) >= 0)
        {
            // Combine(0) is this effect's resistance on its own, and clamping keeps the factor
            // between 0 and 1. A modifier of 0.3 leaves 70% of the damage, one above 1 leaves
            // none, and a negative one never raises the damage.
            attackData.Damage *= UnityEngine.Mathf.Clamp01(1f - Combine(0f));
        }
    }
}
