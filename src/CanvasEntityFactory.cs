/// <summary>
/// Entity factory of the home village: buildings are selectable and movable, defences stay idle.
/// </summary>
public class CanvasEntityFactory : EntityFactory
{
    protected override void AddComponents(TileEntity entity)
    {
        base.AddComponents(entity);
        if (entity.TemplateAsBuilding != null && entity.Template.abilities.Length > 0)
        {
            entity.AddComponent(new EntityNavBuildingDefence());
        }
    }
}
