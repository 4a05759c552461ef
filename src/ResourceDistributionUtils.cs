using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>Spreads a village's raidable gold over the buildings of its layout.</summary>
public static class ResourceDistributionUtils
{
    /// <summary>
    /// Gives each gold-holding building (storage or gold producer) a share in proportion to what it holds;
    /// with none of those the gold is shared evenly by all buildings. Rounding leftovers go to the first building.
    /// </summary>
    public static RaidableTO CreateDistributedRaidable(VillageLayout layout, int gold)
    {
        var raidable = new RaidableTO(Config.GameHandle.Root);
        if (layout == null || gold <= 0)
        {
            return raidable;
        }
        var ids = new List<uint>();
        var weights = new List<long>();
        var all = new List<uint>();
        foreach (LayoutEntity entity in layout.entities)
        {
            if (entity.type == LayoutEntityType.Troop)
            {
                continue;
            }
            BuildingTemplate building = Config.Shared.GetBuildingById(entity.entityId);
            if (building == null)
            {
                continue;
            }
            all.Add(entity.id);
            long weight = building.goldStorage + (building.productionResource == ResourceType.Gold ? building.productionResourceCap : 0);
            if (weight > 0)
            {
                ids.Add(entity.id);
                weights.Add(weight);
            }
        }
        if (ids.Count == 0)
        {
            ids = all;
            weights = all.ConvertAll(id => 1L);
        }
        if (ids.Count == 0)
        {
            return raidable;
        }
        long total = 0;
        weights.ForEach(w => total += w);
        var buildings = new RaidableBuildingTO[ids.Count];
        int given = 0;
        for (int i = 0; i < ids.Count; i++)
        {
            int amount = (int)(gold * weights[i] / total);
            given += amount;
            buildings[i] = new RaidableBuildingTO(Config.GameHandle.Root) { buildingId = ids[i] };
            buildings[i].resource = new[] { ConfigUtils.CreateResource(ResourceType.Gold, amount) };
        }
        buildings[0].resource[0].amount += gold - given;
        raidable.buildings = buildings;
        return raidable;
    }
}
