/// <summary>Gives the entity extra tags while it lasts.</summary>
public class EntityModifyTagEffect : EntityEffect
{
    public EntityModifyTagEffect(EffectTemplate template) : base(template)
    {
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        foreach (string tag in EffectTemplate.modifyTagEffect.addTags)
        {
            entity.AddTag(tag);
        }
        // Cached tag-based building effects are invalidated so they see the changed tags; removal
        // does the same.
        World.GlobalBuildingEffectsList.InvalidateTagged();
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        foreach (string tag in EffectTemplate.modifyTagEffect.addTags)
        {
            entity.RemoveTag(tag);
        }
        World.GlobalBuildingEffectsList.InvalidateTagged();
    }
}
