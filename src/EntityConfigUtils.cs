/*
 * Looks up building, troop and banner templates in the shared config. The next level of a template
 * is found by a linear scan for the same upgrade path at level plus one. Building and troop
 * lookups drop templates tagged "hidden" unless told to show them. When a building's type is
 * unset, it is inferred from the template's fields and then mapped to an info template, with
 * Default as the fallback.
 */
using config = com.torvinex.wolf.config;

public static class EntityConfigUtils
{
	/// <summary>
	/// Chooses the lookup by runtime type: building first, then troop, then banner. Any other
	/// template type, or null, gives null.
	/// </summary>
	public static T FindNextLevel<T>(T entityTemplate, bool showHidden = false) where T : config.EntityTemplate
	{
	    if (entityTemplate is config.BuildingTemplate) {
			return FindNextBuildingLevel(entityTemplate as config.BuildingTemplate, showHidden) as T;
		}
		else if (entityTemplate is config.TroopTemplate) {
			return FindNextTroopLevel(entityTemplate as config.TroopTemplate, showHidden) as T;
		}
        else if (entityTemplate is config.BannerTemplate) {
            return FindNextBannerLevel(entityTemplate as config.BannerTemplate, showHidden) as T;
        }
		return null;
	}

	public static config.BuildingTemplate FindNextBuildingLevel(config.BuildingTemplate entityTemplate, bool showHidden = false)
	{
		if (entityTemplate == null) {
			return null;
		}
		// The next level must have the same upgrade path, compared with ==, and exactly level + 1,
		// so a gap in levels ends the chain.
		var nextTemplate = FindTemplateByPathAndLevel(Config.Shared.buildings, entityTemplate.upgradePath, entityTemplate.level + 1);
		return (nextTemplate != null && (showHidden || !HasTag(nextTemplate, "hidden")))
			? nextTemplate : null;
	}

	public static config.TroopTemplate FindNextTroopLevel(config.TroopTemplate entityTemplate, bool showHidden = false)
	{
		if (entityTemplate == null) {
			return null;
		}
		var nextTemplate = FindTemplateByPathAndLevel(Config.Shared.troops, entityTemplate.upgradePath, entityTemplate.level + 1);
		return (nextTemplate != null && (showHidden || !HasTag(nextTemplate, "hidden")))
			? nextTemplate : null;
	}
	
	public static config.BuildingTemplate FindBuildingByPathAndLevel(config.UpgradePath upgradePath, int level, bool showHidden = false)
	{
		var template = FindTemplateByPathAndLevel(Config.Shared.buildings, upgradePath, level);
		return template;
	}

    public static config.BannerTemplate FindNextBannerLevel(config.BannerTemplate entityTemplate, bool showHidden = false)
    {
        if (entityTemplate == null) {
            return null;
        }
        // No hidden-tag check is made here, unlike in the building and troop versions.
        var nextTemplate = FindTemplateByPathAndLevel(Config.Shared.banners, entityTemplate.upgradePath, entityTemplate.level + 1);
        return nextTemplate;
    }
    
    public static config.BannerTemplate FindBannerByPathAndLevel(config.UpgradePath upgradePath, int level, bool showHidden = false)
    {
        var template = FindTemplateByPathAndLevel(Config.Shared.banners, upgradePath, level);
        return template;
    }

    private static ConcreteTemplate FindTemplateByPathAndLevel<ConcreteTemplate>(System.Collections.Generic.IEnumerable<ConcreteTemplate> entities, config.UpgradePath upgradePath, int level)
		where ConcreteTemplate : config.EntityTemplate
	{
		// A null path matches nothing, so a template without one never has a next level.
		if (upgradePath == null) {
			return null;
		}
		// Linear scan in config order; the first template matching both path and level wins.
		foreach (var entity in entities) {
			if (entity.upgradePath == upgradePath && entity.level == level) {
				return entity;
			}
		}
		return null;
	}

    public static config.EntityTemplate FindMaxLevel(config.EntityTemplate entityTemplate, bool showHidden = false)
    {
        config.EntityTemplate lastTemplate = null;
        // Walks next levels with hidden ones excluded, so the chain stops before a hidden level;
        // from level 3 with visible levels 4 and 5, it returns 5. A template with no next level,
        // or of a type FindNextLevel does not handle, is returned as is, and null gives null.
        do {
            lastTemplate = entityTemplate;
            entityTemplate = FindNextLevel(entityTemplate, false);
        } while (entityTemplate != null);
        return lastTemplate;
    }

	public static string GetName(config.EntityTemplate template)
	{
		if (template == null)
		{
			return null;
		}
        var upgradePath = template.upgradePath;
        // A translated upgrade path name comes first. Without one, an empty template name falls
        // back to the id; otherwise the template name is translated.
        if (upgradePath != null && Lang.HasTran(upgradePath.name, false))
        {
            return Lang.Tran(upgradePath.name);
        }
        else if (string.IsNullOrEmpty(template.name))
		{
			return template.GetId();
		}
		return Lang.Tran(template.name);
	}

	public static string GetDesc(config.EntityTemplate template)
	{
		if (template == null)
		{
			return null;
		}
		// A null name gives an empty string even when a description is set. Otherwise the
		// description is translated if present, else TranDesc is applied to the name.
		return template.name == null ? string.Empty :
			!string.IsNullOrEmpty(template.description) ? Lang.Tran(template.description) : Lang.TranDesc(template.name);
	}

    public static string GetLevelString(int level)
    {
        var levelStr = level.ToString();
        //Level {n}
        return Lang.Tran("level-n", new System.Collections.Generic.Dictionary<string, string>{{"Level", levelStr}}, levelStr);
    }

	public static bool IsWall(config.EntityTemplate template)
	{
		return HasTag(template, "wall");
	}

	public static bool ObscuresPathFinding(config.BuildingTemplate template)
	{
        // A building counts as blocking when its physical radius is at least half its width; a
        // width of 3 blocks at radius 1.5 but not at 1.4.
        return (template.physicalRadius >= template.width * 0.5f);
	}
	
	public static bool HasAnyTag(config.EntityTemplate template, System.Collections.Generic.ICollection<string> tags)
	{
		// True when any of the template's tags is in the set; an empty set gives false.
		return System.Linq.Enumerable.Any(template.tags, t => tags.Contains(t));
	}
	
	public static bool HasAnyOptionalTag(config.EntityTemplate template, System.Collections.Generic.ICollection<string> tags)
	{
		// Unlike HasAnyTag, a null or empty set means no constraint and gives true.
		return tags == null || tags.Count == 0 || System.Linq.Enumerable.Any(template.tags, t => tags.Contains(t));
	}

	public static bool HasTag(config.EntityTemplate template, string tag)
	{
		return System.Linq.Enumerable.Contains(template.tags, tag);
	}

	public static config.BuildingType GetBuildingType(config.BuildingTemplate template)
	{
		var buildingType = template.type;
		// An explicit type wins. Otherwise the checks run in a fixed order and the first match
		// decides, so a castle-tagged template is Castle, and one with both charges and a
		// production resource is Chargeable.
		if (buildingType == config.BuildingType.BuildingTypeNone) {
			if (System.Linq.Enumerable.Contains(template.tags, "castle")) {
				buildingType = config.BuildingType.Castle;
			} else if (template.maxTitanLevel > 0) {
				buildingType = config.BuildingType.Titan;
			} else if (template.banner != null && template.banner.numTroopSlots > 0) {
				buildingType = config.BuildingType.TroopPortal;
            } else if (template.charges.Length > 0) {
                buildingType = config.BuildingType.Chargeable;
            } else if (template.productionResource != config.ResourceType.ResourceTypeNone) {
				buildingType = config.BuildingType.Production;
			} else if (template.goldStorage > 0) {
				buildingType = config.BuildingType.Storage;
			} else {
                buildingType = config.BuildingType.Default;
            }
		}
		return buildingType;
	}

	public static config.BuildingInfoTemplate FindInfoTemplate(config.BuildingTemplate template)
	{
	    return FindInfoTemplate(GetBuildingType(template));
	}

	public static config.BuildingInfoTemplate FindInfoTemplate(config.BuildingType type)
	{
		if (type == config.BuildingType.BuildingTypeNone) {
			type = config.BuildingType.Default;
		}
        // MithrilUpgradeable falls back to Default when the mithril feature is off, or when it is
        // on but the profile's mithril cap is 0.
        if (Config.Features.mithril.Resolve(false))
        {
            // if we have mithril unlocked but we don't have mithril storage, dummy it out
            if (type == config.BuildingType.MithrilUpgradeable && Session.Instance.Profile.Resources.GetCap(config.ResourceType.Mithril) == 0)
            {
                type = config.BuildingType.Default;
            }
        }
        else if (type == config.BuildingType.MithrilUpgradeable) 
        {
            type = config.BuildingType.Default;
        }
        var template = System.Linq.Enumerable.FirstOrDefault(Config.Shared.buildingInfoTemplates, (t) => t.type == type);
		// The recursive call passes Default, which cannot recurse again, so it stops after one
		// step and returns null if Default has no info template.
		if (template == null && type != config.BuildingType.Default) {
			//for items (e.g. cannon) that aren't specified in the template list there's no benefit showing as much info but you should still be able to use them... so just fall back up to default.
			template = FindInfoTemplate(config.BuildingType.Default);
		}
		return template;
	}

	public static config.TroopTemplate FindMostBasicTroop()
	{
		// Returns the troop of the first level-1 TroopUnlock building, in config order, that
		// provides one; null when none does.
		var template = System.Linq.Enumerable.FirstOrDefault(Config.Shared.buildings, (b) => b.type == config.BuildingType.TroopUnlock && b.providesTroop != null && b.level == 1);
		if (template != null) {
			return template.providesTroop;
		}
		return null;
	}

    public static void Sort<T>(System.Collections.Generic.List<T> list) where T:config.EntityTemplate
   {
        // Sorts ascending by upgrade path sortOrder, counting a missing path as 0. List.Sort is
        // not stable, so items with equal keys may change order.
        list.Sort((a, b) => (a.upgradePath != null ? a.upgradePath.sortOrder : 0) - (b.upgradePath != null ? b.upgradePath.sortOrder : 0));
    }
	
	public static int GetMaxBuildingCountAtCastle(config.BuildingTemplate template, int targetCastleLevel)
	{
	    var array = template.upgradePath.maximumPerCastleLevel;
        // An empty table gives 0.
        if (array.Length == 0) {
            return 0;
        }

	    var list = new System.Collections.Generic.List<int>(array);
	    // Castle levels past the end of the table use its last entry; with [0, 1, 2], castle level
	    // 5 reads index 2 and gives 2.
	    return list[UnityEngine.Mathf.Min(targetCastleLevel, array.Length - 1)];
	}

	public static config.TroopTemplate FindTroopByPathAndLevel(config.UpgradePath upgradePath, int level, bool showHidden = false)
	{
		var template = FindTemplateByPathAndLevel(Config.Shared.troops, upgradePath, level);
		return template;
	}

	public static System.Collections.Generic.IList<config.TroopTemplate> FindTroopsUnlockedAtNextLevel(config.BuildingTemplate template)
	{
		// Hidden next levels are included, so troops unlocked by a hidden level are still
		// reported.
		var nextTemplate = FindNextBuildingLevel(template, true);
		if (nextTemplate == null) {
			return new System.Collections.Generic.List<config.TroopTemplate>();
		}
		return FindTroopsUnlockedAtLevel(nextTemplate);
	}

	public static System.Collections.Generic.IList<config.TroopTemplate> FindTroopsUnlockedAtLevel(config.BuildingTemplate template)
	{
		var result = new System.Collections.Generic.List<config.TroopTemplate>();
		foreach (var t in Config.Shared.troops) {
			var troop = t;
			if (troop.requirement is config.BuildingRequirement) {
				var br = troop.requirement as config.BuildingRequirement;
				// Keeps troops whose building requirement selects this template's upgrade path
				// with a minimum level equal to this template's level.
				if (br.selector.upgradePath_id == template.upgradePath_id && br.selector.levelRange.min == template.level) {
					var originalTroop = result.Find((existing) => existing.upgradePath == troop.upgradePath); //make sure we only include highest level of each troop
					// An earlier entry on the same upgrade path with a lower level is removed
					// before this one is added.
					if (originalTroop != null && originalTroop.level < troop.level) {
						result.Remove(originalTroop);
					}
					result.Add(troop);
				}
			}
		}
		return result;
	}
}
