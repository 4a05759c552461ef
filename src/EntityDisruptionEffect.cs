/// <summary>Disrupts the entity: it stops working while the effect lasts, then casts its finishing abilities.</summary>
public class EntityDisruptionEffect : EntityEffect
{
    public EntityDisruptionEffect(EffectTemplate template) : base(template)
    {
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        // The entity stays busy from here until OnRemoved takes away this same locker.
        Status.AddBusyLocker(this);
        EntityNavObstacle obstacle = entity.FindComponent<EntityNavObstacle>();
        if (obstacle != null)
        {
            obstacle.OnDisrupted();
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        Status.RemoveBusyLocker(this);
        // Finishing abilities run only when the effect ends on an entity that is still present.
        // Each one is cast at once as a self cast.
        if (!entity.IsRemoved)
        {
            CastData cast = CastData.CreateSelfCast(entity);
            foreach (var ability in EffectTemplate.disruptEffect.abilitiesOnFinish)
            {
                Abilities.CastCustomAbilityImmediately(ability, cast);
            }
        }
    }
}
