using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Panel of the home HUD that shows details of the selected building. CanvasHud shows the contexts
/// that apply to the selection (the building types listed, or any building when none are) and
/// calls Populate with the selected entity. A building's type is the one EntityConfigUtils classifies it by.
/// </summary>
public class CanvasContextBase : MonoBehaviour
{
	[SerializeField] protected BuildingType[] buildingTypes = new BuildingType[0];

	public TileEntity CurrentEntity { get; private set; }

	public virtual bool AppliesTo(TileEntity entity)
	{
		if (entity == null || entity.TemplateAsBuilding == null)
		{
			return false;
		}
		if (buildingTypes == null || buildingTypes.Length == 0)
		{
			return true;
		}
		return System.Array.IndexOf(buildingTypes, EntityConfigUtils.GetBuildingType(entity.TemplateAsBuilding)) >= 0;
	}

	public virtual void Populate(TileEntity entity)
	{
		CurrentEntity = entity;
	}
}
