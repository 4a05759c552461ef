/*
 * Multiplies walk speed, when the entity navigates, and cast speed while the effect lasts. Removal
 * divides both by the same stored values. Non-positive template values count as 1.
 */
using com.torvinex.wolf.config;

/// <summary>Changes how fast the entity walks and casts while it lasts.</summary>
public class EntitySpeedEffect : EntityEffect
{
    private float walk = 1f;
    private float cast = 1f;

    public EntitySpeedEffect(EffectTemplate template) : base(template)
    {
    }

    public static bool CanApply(CastData castData)
    {
        // A removed or missing target cannot take the effect.
        return castData.Target != null && !castData.Target.IsRemoved;
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        SpeedEffect speed = EffectTemplate.speedEffect;
        // Falling back to 1 means a value of 0 leaves the speed unchanged and the later division
        // stays valid.
        walk = speed.walkSpeedMulti > 0f ? speed.walkSpeedMulti : 1f;
        cast = speed.castSpeedMulti > 0f ? speed.castSpeedMulti : 1f;
        // The same Navigation check on removal keeps the multiply and the divide paired.
        if (Navigation != null)
        {
            Navigation.WalkSpeedMultiplier *= walk;
        }
        Abilities.CastSpeedMultiplier *= cast;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        if (Navigation != null)
        {
            Navigation.WalkSpeedMultiplier /= walk;
        }
        Abilities.CastSpeedMultiplier /= cast;
    }
}
