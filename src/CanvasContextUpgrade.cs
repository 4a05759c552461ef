using com.torvinex.wolf.config;

/// <summary>Context about upgrading the selected building: buildingTemplate is its current level.</summary>
public class CanvasContextUpgrade : CanvasContextBase
{
	protected BuildingTemplate buildingTemplate;

	public override void Populate(TileEntity entity)
	{
		base.Populate(entity);
		buildingTemplate = entity != null ? entity.TemplateAsBuilding : null;
	}
}
