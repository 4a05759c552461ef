using com.torvinex.wolf.config;

/// <summary>
/// Context about upgrading the selected building: buildingTemplate is its current level. Its upgrade
/// button starts the upgrade to the next level once the requirements and the cost allow it.
/// </summary>
public class CanvasContextUpgrade : CanvasContextBase
{
	protected BuildingTemplate buildingTemplate;

	public override void Populate(TileEntity entity)
	{
		base.Populate(entity);
		buildingTemplate = entity != null ? entity.TemplateAsBuilding : null;
	}

	/// <summary>
	/// Upgrades the selected building to its next level as UpgradeBlacksmithDialog's upgrade button does;
	/// a building at its last level has nothing to upgrade to.
	/// </summary>
	public void UpgradeClicked()
	{
		EntityBuilding building = CurrentEntity != null ? CurrentEntity.Building : null;
		BuildingTemplate upgrade = building != null ? building.FindNextLevel(false) : null;
		if (upgrade == null)
		{
			return;
		}
		Requirements.Act(upgrade, delegate(RequirementActionResult result)
		{
			if (result.Success)
			{
				comms.StartUpgradeBuildingCommand.CreateAndEnqueue(building, upgrade);
			}
		});
	}
}
