/*
 * Lets an entity gather mana from givers within its mana range, up to a maximum, and shows that
 * mana through its status. Registration with each mana-aware world component starts in SetParent
 * and ends in OnRemoved. Each absorption speeds the entity up, and stored mana scales the damage
 * it deals. The first time the bar fills, the full-mana effects are cast once. At death, one of
 * two ability lists is cast, chosen by whether the bar ever filled.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Lets the entity soak up mana given off nearby; mana makes it hit harder and move faster, a full
/// bar brings the full-mana effects, and its death casts abilities depending on the bar.
/// </summary>
public class EntityElementalEffect : EntityEffect, ManaAwareEntity, ManaDisplayable
{
    private readonly ElementalEffect elemental;
    private bool full;

    public event System.Action ManaChanged;

    public EntityElementalEffect(EffectTemplate template) : base(template)
    {
        elemental = template.elementalEffect;
    }

    public int Mana { get; private set; }

    public int MaxMana
    {
        get { return (int)elemental.maxMana; }
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        Status.ManaDisplay = this;
        World.ForEachComponent<ManaAwareWorldComponent>(w => w.RegisterManaAware(this));
    }

    public bool CanAbsorbMana(TileEntity giver, int mana)
    {
        return !entity.IsRemoved && Mana < MaxMana && Position.GetDistanceToOuter(giver) <= elemental.manaRange;
    }

    public void AbsorbMana(TileEntity giver, int totalManaAmount, List<ManaAwareEntity> shares)
    {
        // The giver's mana is split among the sharers with integer division, at least 1 each,
        // capped at MaxMana. For example, 10 over 3 sharers adds 3, and 2 over 5 still adds 1.
        Mana = System.Math.Min(MaxMana, Mana + System.Math.Max(1, totalManaAmount / System.Math.Max(1, shares.Count)));
        if (Navigation != null)
        {
            // Speed compounds on every absorption: with an increase of 0.1, two absorptions give
            // 1.1 × 1.1 = 1.21 times the earlier speed.
            Navigation.WalkSpeedMultiplier *= 1f + elemental.speedIncreaseMultiplier;
        }
        if (!full && Mana >= MaxMana)
        {
            // full is never cleared here, so the full-mana effects are cast at most once.
            full = true;
            foreach (EffectTemplate effect in elemental.fullManaEffect)
            {
                EffectsCaster.SelfCast(entity, effect);
            }
        }
        if (ManaChanged != null)
        {
            ManaChanged();
        }
    }

    public override void ProduceAttack(AttackData attackData)
    {
        if (Mana > 0 && attackData.Damage > 0f)
        {
            // The bonus grows linearly with mana: a multiplier of 0.05 with 4 mana raises damage
            // by 20%.
            attackData.Damage *= 1f + elemental.dmgIncreaseMultiplier * Mana;
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        World.ForEachComponent<ManaAwareWorldComponent>(w => w.UnregisterManaAware(this));
        // Clears the display only if it still points at this effect, leaving any other display in
        // place.
        if (Status.ManaDisplay == this)
        {
            Status.ManaDisplay = null;
        }
        if (entity.Status.Dead)
        {
            CastData cast = CastData.CreateSelfCast(entity);
            // Death abilities run only if the entity is dead when this effect is removed.
            foreach (AbilityTemplate ability in full ? elemental.fullManaDeathAbility : elemental.normalManaDeathAbility)
            {
                Abilities.CastCustomAbilityImmediately(ability, cast);
            }
        }
    }
}
