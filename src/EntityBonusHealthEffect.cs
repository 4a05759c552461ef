/// <summary>Raises the entity's maximum health while it lasts.</summary>
public class EntityBonusHealthEffect : EntityEffect
{
    private float added;

    public EntityBonusHealthEffect(EffectTemplate template) : base(template)
    {
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        var bonus = EffectTemplate.bonusHealth;
        float max = Status.MaxHealth;
        // Additive bonuses add the value as it is. Otherwise the value is a fraction of the
        // current maximum: a maximum of 200 with value 0.25 adds 50, giving 250.
        added = bonus.additive ? bonus.value : max * bonus.value;
        Status.SetMaxHealth(max + added);
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        // Removes exactly the stored amount rather than recomputing it from a maximum that may
        // have changed. This step is skipped when the entity itself is already gone.
        if (!entity.IsRemoved)
        {
            Status.SetMaxHealth(Status.MaxHealth - added);
        }
    }
}
