/*
 * Counts time since the effect was attached and fires its timings in array order. A timing fires
 * once the elapsed time reaches its minTime and Ready finds enough matching targets, and a later
 * timing always waits for any earlier one that is still waiting. If the effect ends with any
 * timing unfired and the entity still exists, the fallback abilities are cast once. Each cast is a
 * self-cast from the entity.
 */
using com.torvinex.wolf.config;

/// <summary>
/// Casts abilities on a schedule: each timing fires once its time has come and enough suitable
/// targets are around; the fallback abilities fire if the effect ends with timings unfired.
/// </summary>
public class EntityTimedAbilityEffect : EntityEffect
{
    private readonly TimedAbilityEffect timed;
    private float elapsed;
    private int next;

    public EntityTimedAbilityEffect(EffectTemplate template) : base(template)
    {
        timed = template.timedAbilityEffect;
    }

    public override void Tick(float deltaTime)
    {
        elapsed += deltaTime;
        // Several timings can fire in one tick, strictly in order.
        while (next < timed.timings.Length && elapsed >= timed.timings[next].minTime && Ready(timed.timings[next]))
        {
            Cast(timed.timings[next].abilities);
            next++;
        }
        base.Tick(deltaTime);
    }

    private bool Ready(TimedAbilityEffectTiming timing)
    {
        // A timing with a count of 0 needs no targets.
        if (timing.targetableCount == 0)
        {
            return true;
        }
        int count = 0;
        Tiles.ForEachEntityInRange(CenterPosition, -timing.targetableRange, timing.targetableRange, (t, d) =>
        {
            // Only entities that are targetable and match the timing's tag filters are counted.
            if (t.Targetable && Abilities.MatchesTargetableTags(t, timing.targetableFlags, timing.notTargetableFlags))
            {
                count++;
            }
            return count < timing.targetableCount;
        });
        return count >= timing.targetableCount;
    }

    private void Cast(AbilityTemplate[] abilities)
    {
        // One CastData is shared by every ability in the list.
        CastData cast = CastData.CreateSelfCast(entity);
        foreach (AbilityTemplate ability in abilities)
        {
            Abilities.CastCustomAbilityImmediately(ability, cast);
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        // The fallback is cast only when timings are left unfired and the entity still exists.
        if (next < timed.timings.Length && !entity.IsRemoved)
        {
            Cast(timed.fallbackAbility);
        }
    }
}
