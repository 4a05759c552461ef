/// <summary>Multiplies the entity's ability range while it lasts.</summary>
public class EntityRangeModifierEffect : EntityEffect
{
    private float multiplier = 1f;

    public EntityRangeModifierEffect(EffectTemplate template) : base(template)
    {
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        float value = EffectTemplate.rangeModifierEffect.multiplyValue;
        // Non-positive values fall back to 1, which also keeps the later division valid. Stacking
        // 1.5 twice gives 2.25, and removing one returns to 1.5.
        multiplier = value > 0f ? value : 1f;
        Abilities.RangeMultiplier *= multiplier;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        // Dividing by the stored multiplier lets stacked effects unwind in any order.
        Abilities.RangeMultiplier /= multiplier;
    }
}
