/// <summary>Makes the entity fight for the caster's side while it lasts.</summary>
public class SwitchOwnerEffect : EntityEffect
{
    /// <summary>
    /// Owner before the switch, put back when the effect is removed.
    /// </summary>
    private EntityOwner previous;

    public SwitchOwnerEffect(EffectTemplate template) : base(template)
    {
    }

    /// <summary>Only troops of another side can be turned.</summary>
    public static bool CanApply(CastData castData)
    {
        return castData.Producer != null && castData.Target != null && castData.Target.TemplateAsTroop != null && !castData.Target.AssumedOwner.IsFriendly(castData.Producer.AssumedOwner);
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        // Read before the swap so OnRemoved can restore it; without a producer the owner stays
        // unchanged.
        previous = entity.AssumedOwner;
        if (CastData != null && CastData.Producer != null)
        {
            entity.AssumedOwner = CastData.Producer.AssumedOwner;
            if (Navigation != null)
            {
                // Dropping the current target lets navigation pick one for the new side.
                Navigation.SetTargetEntity(null);
            }
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        entity.AssumedOwner = previous;
        if (Navigation != null)
        {
            // Cleared again so the entity does not keep a target chosen while it was switched.
            Navigation.SetTargetEntity(null);
        }
    }
}
