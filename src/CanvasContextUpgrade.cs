using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Context about upgrading the selected building: buildingTemplate is its current level. Its upgrade
/// button starts the upgrade to the next level once the requirements and the cost allow it.
/// </summary>
public class CanvasContextUpgrade : CanvasContextBase
{
	protected BuildingTemplate buildingTemplate;

	/// <summary>Charges a building that takes charges; hidden when it cannot be charged (EntityBuildingCharges.GetChargeButtonText).</summary>
	[SerializeField] private ButtonSymbol chargeButton;

	public override void Populate(TileEntity entity)
	{
		base.Populate(entity);
		buildingTemplate = entity != null ? entity.TemplateAsBuilding : null;
		EntityBuildingCharges charges = entity != null ? entity.FindComponent<EntityBuildingCharges>() : null;
		string chargeText = charges != null ? charges.GetChargeButtonText() : null;
		if (chargeButton != null)
		{
			chargeButton.gameObject.SetActive(chargeText != null);
			chargeButton.SetText(chargeText ?? string.Empty);
		}
	}

	/// <summary>
	/// Upgrades the selected building to its next level as UpgradeBlacksmithDialog's upgrade button does,
	/// or opens that dialog where the building's info template names it; a removable obstacle is removed
	/// for its own cost instead, and a building at its last level has nothing to upgrade to.
	/// </summary>
	public void UpgradeClicked()
	{
		EntityBuilding building = CurrentEntity != null ? CurrentEntity.Building : null;
		BuildingTemplate upgrade = building != null ? building.FindNextLevel(false) : null;
		if (upgrade == null)
		{
			if (building != null && building.IsRemovableObstacle())
			{
				Requirements.Act(building.Template, delegate(RequirementActionResult result)
				{
					if (result.Success)
					{
						comms.StartUpgradeBuildingCommand.CreateAndEnqueue(building);
					}
				});
			}
			return;
		}
		BuildingInfoTemplate info = EntityConfigUtils.FindInfoTemplate(building.TemplateAsBuilding);
		Object infoPrefab = info != null && info.infoPrefab != null ? ResourceLoader.Instance.Load(info.infoPrefab) : null;
		if (infoPrefab != null)
		{
			RootUI.AddDialogPrefab<UpgradeBlacksmithDialog>(infoPrefab).Entity = CurrentEntity;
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

	/// <summary>Pays premium to finish the selected building's work in progress at once, once its cost can be paid.</summary>
	public void SkipClicked()
	{
		EntityBuilding building = CurrentEntity != null ? CurrentEntity.Building : null;
		if (building == null)
		{
			return;
		}
		Requirements.Act(ConfigUtils.CreateResource(ResourceType.Premium, building.GetSkipWorkCost()), delegate(RequirementActionResult result)
		{
			if (result.Success)
			{
				comms.PayToSkipBuildingWorkCommand.StartSequence(building);
			}
		});
	}

	/// <summary>Charges the selected building once its next charge's costs are met, then shows its next charge.</summary>
	public void ChargeClicked()
	{
		EntityBuildingCharges charges = CurrentEntity != null ? CurrentEntity.FindComponent<EntityBuildingCharges>() : null;
		comms.ChargeBuildingCommand.TryAndEnqueue(charges);
		Populate(CurrentEntity);
	}
}
