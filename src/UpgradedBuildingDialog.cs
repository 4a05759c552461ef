/*
 * Base dialog shown when a building finishes building or upgrading. ShowForBuilding loads the
 * prefab from the building's info template, adds it as a dialog and sets building. Start then
 * finds the current template and the one a level lower, and calls the virtual StartPopulation,
 * which subclasses extend after calling base. A found previous level selects the upgrade texts;
 * otherwise first-build texts are used. A translation id for the upgrade path wins over the
 * generic text when it exists.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Holoville.HOTween;

public class UpgradedBuildingDialog : BaseDialog
{
	[SerializeField]
	protected UILabel titleLabel;
	
	[SerializeField]
	protected UILabel subTitleLabel;
	
	[SerializeField]
	protected UIScalingSprite oldBuildingSprite;
	
	[SerializeField]
	protected UIScalingSprite newBuildingSprite;
	
	[SerializeField]
	protected UILabel updatedValueLabel;
	
	protected EntityBuilding building;
	protected BuildingTemplate thisTemplate;
	protected BuildingTemplate previousTemplate;
	protected int lastAnimationMarkerIndex;

	protected override void Start()
	{
		base.Start();
		
		// Unity runs Start later than instantiation, so setting building right after
		// AddDialogPrefab arrives in time. A dialog created without it populates nothing.
		if (building == null) return;
		
		thisTemplate = building.TemplateAsBuilding;
		// For example, a level 4 template looks up level 3 on the same path. A null result selects
		// the first-build texts and hides the old sprite.
		previousTemplate = EntityConfigUtils.FindBuildingByPathAndLevel(thisTemplate.upgradePath, thisTemplate.level - 1, false);
		StartPopulation();
	}
	
	protected virtual void StartPopulation()
	{
		string name = EntityConfigUtils.GetName(thisTemplate);

		if (previousTemplate != null)
		{
			// The id is "upgraded-" followed by the path id, and for first builds the id is
			// "upgraded-first" directly followed by the path id.
			string upgradePathTranslationId = "upgraded-" + thisTemplate.upgradePath.id;
			
			string upgradedHeadline = null;
			if (Lang.HasTran(upgradePathTranslationId))
			{
				upgradedHeadline = Lang.Tran(upgradePathTranslationId, "name", name).ToUpper();
			}
			else
			{
				upgradedHeadline = Lang.Tran("upgraded-building", "name", name, "[name] Upgraded!").ToUpper();
			}
			
			PopulateUtil.Populate(titleLabel, upgradedHeadline);
			
			// Title and Desc are copied to Dialog only in the upgrade branch and only when Dialog
			// is set.
			if (Dialog)
			{
				Dialog.Title = upgradedHeadline;
			}

			string upgradedDesc = Lang.Tran("upgraded-buildinglevel", 
			                                new Dictionary<string, string> {
			                                    { "name", name },
			                                    { "level", StringUtils.AddCommasToNumber(thisTemplate.level) }
			                                }, "[name] Level [level] upgrade completed").ToUpper();
			
			
			PopulateUtil.Populate(subTitleLabel, upgradedDesc);
			
			if (Dialog)
			{
				Dialog.Desc = upgradedDesc;
			}
		}
		else
		{
			string upgradePathTranslationId = "upgraded-first" + thisTemplate.upgradePath.id;
			if (Lang.HasTran(upgradePathTranslationId))
			{
				PopulateUtil.Populate(titleLabel, Lang.Tran(upgradePathTranslationId, "name", name));
			}
			else
			{
				PopulateUtil.Populate(titleLabel, Lang.Tran("upgraded-firstbuilding", "name", name, "[name] Build!").ToUpper());
			}
			
			PopulateUtil.Populate(subTitleLabel, Lang.Tran("upgraded-firstbuildinglevel", 
			                                            new Dictionary<string, string> {
			                                                { "name", name },
			                                                { "level", StringUtils.AddCommasToNumber(thisTemplate.level) }
			                                            }, "[name] Level [level] completed").ToUpper());
		}
		
		// Old building.
		if (oldBuildingSprite)
		{
			if (previousTemplate != null)
			{
				BuildingPortraitMaker.LoadInto(oldBuildingSprite, previousTemplate);
			}
			else
			{
				// A first build has no older level to show, so the old sprite is hidden.
				oldBuildingSprite.gameObject.SetActive(false);
			}
		}

		if (newBuildingSprite)
		{
			// The construction sound plays only when a new-building sprite is assigned.
			Sound.PostEvent("construction_display");
			BuildingPortraitMaker.LoadInto(newBuildingSprite, thisTemplate);
		}
	}

	public override void CloseFromBackground()
	{
		// This does not close the dialog. It sets the current clip's normalizedSpeed to 1000 so
		// the animation finishes almost at once.
		if (animation && animation.clip != null)
		{
			animation[animation.clip.name].normalizedSpeed = 1000;
		}
	}

	public virtual void OnAnimationMarker(int markIndex)
	{
        // Stores the index for subclasses, and overrides must call base to keep it.
        lastAnimationMarkerIndex = markIndex;
	}
	
	protected void AnimateUpdatedValue(int value)
	{
		// HOTween finds the property by the string "UpdatedValue" and tweens it to value over one
		// second, so the property must stay public under that name. Each step goes through the
		// setter, which rewrites the label.
		HOTween.To(this, 1f, "UpdatedValue", value);
	}
	
	int _animatedUpdateValue = 0;
	public int UpdatedValue
	{
		get
		{
			return _animatedUpdateValue;
		}
		set
		{
			_animatedUpdateValue = value;
			if (updatedValueLabel)
			{
				// For example, a tween from 0 to 2500 writes every intermediate value, each
				// formatted through AddCommasToNumber.
				updatedValueLabel.text = StringUtils.AddCommasToNumber(value);
			}
		}
	}
	
	public static UpgradedBuildingDialog ShowForBuilding(EntityBuilding building)
	{
		BuildingInfoTemplate info = EntityConfigUtils.FindInfoTemplate(building.TemplateAsBuilding);
		if (info != null)
		{
			Object prefab = ResourceLoader.Instance.Load(info.upgradedPrefab);
			if (prefab != null)
			{
				UpgradedBuildingDialog dialog = RootUI.AddDialogPrefab<UpgradedBuildingDialog>(prefab);
				dialog.building = building;
				return dialog;
			}
		}
		
		// A missing info template or prefab invalidates the session context and returns null, so
		// callers must check the result.
		Session.Instance.Context.InvalidateContext();
		return null;
	}
}
