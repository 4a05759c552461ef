/*
 * Carries out one ability cast on the tile world this component belongs to. Cast rolls the
 * ability's chance, then takes either every eligible entity around the target point
 * (FindEligibleTargets) or just the cast's own target. For each target it either fires
 * projectiles, prepared by PrepProjectile, or applies damage (DoDamage) and effects directly.
 * After that it spawns troops, casts each child ability with the same cast data, may steal a tower
 * spell, and finally tells the producer the ability was cast.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Carries out abilities: picks the targets (one, or all in the area), fires projectiles or deals
/// damage and effects directly, spawns troops and casts child abilities.
/// </summary>
public class AbilityCaster : TileWorldComponent
{
    public static bool HasDamage(DamageInfo damage)
    {
        // Only an all-zero range means no damage; a range such as min 0, max 5 still counts as
        // damage.
        return damage != null && (damage.min != 0f || damage.max != 0f);
    }

    public void Cast(AbilityTemplate ability, CastData castData)
    {
        // A chance of 1 or more always casts; below 1 the world's random roll decides, and a
        // failed roll skips everything below, child abilities included.
        if (ability == null || (ability.chance < 1f && !World.Random.Chance(ability.chance)))
        {
            return;
        }
        TileEntity producer = castData.Producer;

        List<TileEntity> targets;
        // With an area range every eligible entity around the target point is hit; without one
        // only castData.Target is, and a null target leaves the list empty.
        if (ConfigUtils.HasRange(ability.areaRange))
        {
            targets = FindEligibleTargets(ability, castData);
        }
        else
        {
            targets = new List<TileEntity>();
            if (castData.Target != null)
            {
                targets.Add(castData.Target);
            }
        }

        foreach (TileEntity target in targets)
        {
            // Each target gets its own clone, and only the clone's Target is changed; the troops,
            // child abilities and producer callback below still use castData.
            CastData targetCast = castData.Clone();
            targetCast.Target = target;
            // Projectiles and direct hits exclude each other: when any projectile is listed, the
            // ability's damage and effects are not applied here.
            if (ability.spawnProjectiles.Length > 0)
            {
                foreach (ProjectileTemplate projectile in ability.spawnProjectiles)
                {
                    if (projectile != null)
                    {
                        // The producer must be set whenever projectiles or troops are spawned,
                        // because its Owner is read.
                        TileEntity entity = World.Factory.Create(projectile, producer.Owner);
                        World.Entities.Add(entity);
                        PrepProjectile(entity, targetCast, ability.projectileHeight);
                    }
                }
            }
            else
            {
                if (HasDamage(ability.damage))
                {
                    DoDamage(targetCast, ability.damage);
                }
                foreach (EffectTemplate effect in ability.effects)
                {
                    EffectsCaster().Add(targetCast, effect);
                }
            }
        }

        // Troops spawn once per cast, not once per target, at a random offset of up to
        // spawnDistance on each axis; for example, spawnDistance 2 around (10, 10) gives x and y
        // between 8 and 12.
        foreach (TroopTemplate troop in ability.spawnTroops)
        {
            if (troop != null)
            {
                float d = ability.spawnDistance;
                Vector3 at = castData.TargetPosition + new Vector3(World.Random.Range(-d, d), World.Random.Range(-d, d), 0f);
                TileEntity spawned = World.Factory.Add(troop, producer.Owner, 0, at.x, at.y, 0f);
                spawned.ParentEntity = producer;
            }
        }

        // Children get the original cast data, so each one rolls its own chance and picks its own
        // targets.
        foreach (AbilityTemplate child in ability.childAbilities)
        {
            Cast(child, castData);
        }

        if (ability.stealTowerSpell != null && World.AttackerState != null)
        {
            World.AttackerState.TryStealSpell(ability, castData);
        }

        // The producer is told last, after the children have cast, and only if it still exists.
        if (producer != null && !producer.IsRemoved)
        {
            producer.Abilities.OnCastedAbility(ability, castData);
        }
    }

    private EffectsFactory EffectsCaster()
    {
        return World.EffectsCaster;
    }

    /// <summary>Entities around the cast point (within the ability's area, or its range) the producer may hit.</summary>
    public List<TileEntity> FindEligibleTargets(AbilityTemplate ability, CastData castData)
    {
        List<TileEntity> result = new List<TileEntity>();
        TileEntity producer = castData.Producer;
        // The area range wins over the plain range. max is the larger bound; min is used only when
        // it is below max, otherwise it becomes -max. So 2..5 searches 2..5, 5..5 searches -5..5,
        // and no range searches 0..0.
        FloatRange range = ConfigUtils.HasRange(ability.areaRange) ? ability.areaRange : ability.range;
        float max = range != null ? Mathf.Max(range.min, range.max) : 0f;
        float min = range != null && range.min < range.max ? range.min : -max;
        Tiles.ForEachEntityInRange(castData.TargetPosition, min, max, (t, distance) =>
        {
            // With no producer every entity in range is accepted.
            if (producer == null || producer.Abilities.CanCastToTarget(t, ability))
            {
                result.Add(t);
            }
            // Returning false stops the search; maxTargets 0 means no limit.
            return ability.maxTargets == 0 || result.Count < ability.maxTargets;
        }, true);
        return result;
    }

    /// <summary>Rolls the damage and lets both sides' effects change it before it lands.</summary>
    public void DoDamage(CastData castData, DamageInfo damage)
    {
        TileEntity target = castData.Target;
        if (target == null || target.IsRemoved || damage == null)
        {
            return;
        }
        // When max is not above min the damage is exactly min.
        float amount = damage.max > damage.min ? World.Random.Range(damage.min, damage.max) : damage.min;
        if (damage.percentage)
        {
            // A percentage is taken of the target's max health: 10 against 400 health gives 40.
            amount = target.Status.MaxHealth * amount / 100f;
        }
        AttackData attack = new AttackData(castData, amount, damage);
        // A live attacker produces the attack from a generated position; otherwise the hit is
        // placed at the target's centre. Either way the target receives it.
        if (attack.Attacker != null && !attack.Attacker.IsRemoved)
        {
            attack.GeneratePosition();
            attack.ProduceAttack();
        }
        else
        {
            attack.Position = target.CenterPosition;
        }
        attack.ReceiveOnTarget();
    }

    /// <summary>Starts a projectile from its producer towards the cast's target.</summary>
    public void PrepProjectile(TileEntity projectile, CastData castData, float height = 0f)
    {
        TileEntity producer = castData.Producer;
        projectile.ParentEntity = producer;
        projectile.CastingModifier = castData.Modifier;
        if (producer != null)
        {
            Vector3 start = producer.CenterPosition;
            // height lifts the start point on z only.
            start.z += height;
            projectile.Position.SetCenterPosition(start);
        }
        // A projectile without navigation is given no target.
        if (projectile.Navigation != null)
        {
            projectile.Navigation.SetTargetEntity(castData.Target);
        }
    }
}
