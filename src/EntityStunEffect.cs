/*
 * Stuns a mobile entity by holding a busy lock from the moment the effect is attached until it is
 * removed. On attach it also pushes the entity away from the cast point by a random distance drawn
 * from the template's knockback range. CanApply is the static check for whether a cast target may
 * receive the effect.
 */
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>Stuns the entity (busy, no moving or casting) and knocks it back from the caster.</summary>
public class EntityStunEffect : EntityEffect
{
    public EntityStunEffect(EffectTemplate template) : base(template)
    {
    }

    /// <summary>Only mobile, live targets can be stunned.</summary>
    public static bool CanApply(CastData castData)
    {
        return castData.Target != null && castData.Target.TemplateAsBuilding == null && !castData.Target.IsRemoved;
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        // The lock is keyed by this effect, so removing it leaves other lockers in place.
        Status.AddBusyLocker(this);
        FloatRange knockback = EffectTemplate.stunEffect.knockback;
        if (ConfigUtils.HasRange(knockback) && CastData != null && CastData.Producer != null)
        {
            Vector3 away = CenterPosition - CastData.TargetPosition;
            // Zeroing z keeps the push within the x-y plane.
            away.z = 0f;
            // When the cast point is the entity's own centre the direction can't be normalized, so
            // the producer's position is used instead.
            if (away.sqrMagnitude < 0.0001f)
            {
                away = CenterPosition - CastData.Producer.CenterPosition;
                away.z = 0f;
            }
            // The push vector is rounded to 3 decimals.
            Position.Translate(TileWorldUtils.Round(away.normalized * World.Random.GetValue(knockback), 3));
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        Status.RemoveBusyLocker(this);
    }
}
