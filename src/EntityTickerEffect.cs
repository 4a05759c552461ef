/*
 * Applies the template's ticking damage to its entity through Caster.DoDamage once per interval
 * for as long as the effect lasts.
 */
using com.torvinex.wolf.config;

/// <summary>Deals its damage (or healing) to the entity every interval while it lasts.</summary>
public class EntityTickerEffect : EntityEffect
{
    private readonly TickingEffect ticking;
    private float nextTick;

    public EntityTickerEffect(EffectTemplate template) : base(template)
    {
        ticking = template.tickingEffect;
        // The first tick comes after one full interval, not on attach.
        nextTick = ticking.intervalSeconds;
    }

    public override void Tick(float deltaTime)
    {
        nextTick -= deltaTime;
        while (nextTick <= 0f && !IsRemoved)
        {
            // The 0.05 s floor stops an interval of 0 from looping forever; a long frame fires
            // several ticks, so interval 0.5 with delta 1.2 fires twice and leaves 0.3.
            nextTick += System.Math.Max(0.05f, ticking.intervalSeconds);
            // The original caster is used only while it still exists; otherwise the entity casts
            // on itself.
            CastData cast = ticking.useOriginalCaster && CastData != null && CastData.Producer != null && !CastData.Producer.IsRemoved ? CastData.CloneFor(entity) : CastData.CreateSelfCast(entity);
            cast.Target = entity;
            Caster.DoDamage(cast, ticking.damage);
        }
        base.Tick(deltaTime);
    }
}
