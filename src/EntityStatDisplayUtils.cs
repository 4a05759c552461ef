/*
 * Copies each template stat into a new display stat. When the settings carry an entity, the value
 * is adjusted for that entity and flagged if it changed. Health-like stats take the entity's max
 * health, damage-like stats run as a probe attack through the entity's attack-producing effects,
 * and all others keep the template value. The class also localises names and formats values.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Builds the stat lines shown for troops and buildings, with the entity's effects applied when an
/// entity is given (health from its status, damage through its attack effects).
/// </summary>
public static class EntityStatDisplayUtils
{
    public static List<EntityStat> GenerateStats(EntityTemplate template, EntityStatSettings settings, bool includeSubStats)
    {
        List<EntityStat> result = new List<EntityStat>();
        TileEntity entity = settings != null ? settings.Entity : null;
        foreach (EntityStat stat in template.stats)
        {
            EntityStat copy = new EntityStat(Config.GameHandle.Root)
            {
                name = stat.name, icon_id = stat.icon_id, value = stat.value, textValue = stat.textValue, maxValue = stat.maxValue,
                type = stat.type, tooltip = stat.tooltip, lessIsBetter = stat.lessIsBetter,
                subStats = includeSubStats ? stat.subStats : new EntityStat[0]
            };
            if (entity != null)
            {
                float value = GetEffectedValue(entity, stat);
                // Any exact difference from the template value marks the stat as changed by
                // effects.
                copy.modifiedByEffect = value != stat.value;
                copy.value = value;
            }
            result.Add(copy);
        }
        return result;
    }

    private static float GetEffectedValue(TileEntity entity, EntityStat stat)
    {
        string name = stat.name.ToLowerInvariant();
        // Matching is by lower-case substring, so "Max HP" and "Health Regen" both count as
        // health.
        if (name.Contains("health") || name.Contains("hp"))
        {
            // When max health is not positive, the template value is kept.
            return entity.Status.MaxHealth > 0f ? entity.Status.MaxHealth : stat.value;
        }
        if (name.Contains("damage") || name.Contains("dps"))
        {
            // The probe attack has no target, so only the entity's own attack modifiers apply, not
            // any target's resistances.
            AttackData attack = new AttackData(new CastData(entity, null, entity.CenterPosition), stat.value, null);
            entity.Effects.ModifyProduceAttack(attack);
            return attack.Damage;
        }
        return stat.value;
    }

    public static string GetLocalisedName(EntityStat stat)
    {
        return Lang.Tran(stat.name);
    }

    public static string GetLocalisedValue(EntityStat stat)
    {
        if (!string.IsNullOrEmpty(stat.textValue))
        {
            return Lang.Tran(stat.textValue);
        }
        // Whole values go through AddCommasToNumber. Others use "0.##", so 2.5 shows as "2.5" and
        // 2.456 as "2.46".
        return stat.value == (int)stat.value ? StringUtils.AddCommasToNumber((int)stat.value) : stat.value.ToString("0.##");
    }
}
