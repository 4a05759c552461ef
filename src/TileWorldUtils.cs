using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// Helpers over tile worlds: rounding model positions, finding free space for buildings and
/// counting what the village holds.
/// </summary>
public static class TileWorldUtils
{
    private static readonly TilePosition NotFound = new TilePosition(-1, -1);

    /// <summary>Rounds x and y to whole tiles.</summary>
    public static Vector3 Round(Vector3 v)
    {
        return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), v.z);
    }

    /// <summary>Rounds each component to the given number of decimals, keeping the simulation deterministic.</summary>
    public static Vector3 Round(Vector3 v, int decimals)
    {
        float scale = Mathf.Pow(10f, decimals);
        return new Vector3(Mathf.Round(v.x * scale) / scale, Mathf.Round(v.y * scale) / scale, Mathf.Round(v.z * scale) / scale);
    }

    /// <summary>The tile containing the point.</summary>
    public static Vector3 RoundFromTopLeft(Vector3 v)
    {
        return new Vector3(Mathf.Floor(v.x), Mathf.Floor(v.y), v.z);
    }

    public static Vector2 GetSize(EntityTemplate template)
    {
        BuildingTemplate building = template as BuildingTemplate;
        return building != null ? new Vector2(Mathf.Max(1, building.width), Mathf.Max(1, building.height)) : Vector2.one;
    }

    public static bool CheckOverlap(Vector2 posA, Vector2 sizeA, Vector2 posB, Vector2 sizeB)
    {
        return posA.x < posB.x + sizeB.x && posB.x < posA.x + sizeA.x && posA.y < posB.y + sizeB.y && posB.y < posA.y + sizeA.y;
    }

    public static bool CanPlaceBuildingAt(TileWorld world, TilePosition tile, Vector2 size)
    {
        return world.Tiles.IsAreaFree(tile.x, tile.y, (int)size.x, (int)size.y);
    }

    /// <summary>The free spot for the size nearest the start, searching outwards ring by ring; (-1,-1) when none.</summary>
    public static TilePosition FindFreeSpaceToFit(TileWorld world, TilePosition start, Vector2 size, Predicate<TilePosition> criteria = null)
    {
        int maxRadius = Math.Max(world.Tiles.Width, world.Tiles.Height);
        for (int r = 0; r <= maxRadius; r++)
        {
            for (int dy = -r; dy <= r; dy++)
            {
                for (int dx = -r; dx <= r; dx++)
                {
                    if (Math.Max(Math.Abs(dx), Math.Abs(dy)) != r)
                    {
                        continue;
                    }
                    TilePosition tile = new TilePosition(start.x + dx, start.y + dy);
                    if (CanPlaceBuildingAt(world, tile, size) && (criteria == null || criteria(tile)))
                    {
                        return tile;
                    }
                }
            }
        }
        return NotFound;
    }

    /// <summary>Free space for the building with its footprint centred on the point.</summary>
    public static TilePosition FindFreeSpaceToFit(TileWorld world, Vector3 point, EntityTemplate building, Predicate<TilePosition> criteria = null)
    {
        Vector2 size = GetSize(building);
        TilePosition start = new TilePosition(Mathf.FloorToInt(point.x - size.x * 0.5f + 0.5f), Mathf.FloorToInt(point.y - size.y * 0.5f + 0.5f));
        return FindFreeSpaceToFit(world, start, size, criteria);
    }

    /// <summary>Free space for the template right beside the entity, e.g. the next wall piece.</summary>
    public static TilePosition FindPlacementNearEntity(TileWorld world, EntityTemplate template, TileEntity entity, Predicate<TilePosition> criteria)
    {
        return FindFreeSpaceToFit(world, entity.Position.Tile, GetSize(template), criteria);
    }

    public static int CountBuildingsByUpgradePath(TileWorld world, string upgradePathId)
    {
        if (world == null)
        {
            return 0;
        }
        int count = 0;
        world.Entities.ForEachBuilding(b =>
        {
            if (!b.Entity.IsRemoved && b.TemplateAsBuilding.upgradePath_id == upgradePathId && (b.Entity.Selectable == null || !b.Entity.Selectable.Placeholder))
            {
                count++;
            }
            return true;
        });
        return count;
    }

    public static BattleSquadTO[] ConvertToSquadTo(List<Squad> squads)
    {
        return squads == null ? new BattleSquadTO[0] : squads.Select(s => s.PopulateTo()).ToArray();
    }

    /// <summary>
    /// Per kind of building (upgrade path), what reaching castle level `to` from `from` unlocks:
    /// extra buildings allowed, a first one, or a level that needs exactly that castle level.
    /// </summary>
    public static List<BuildingCastleUnlock> FindBuildingsUnlocked(int from, int to)
    {
        List<BuildingCastleUnlock> result = new List<BuildingCastleUnlock>();
        foreach (var path in Config.Shared.buildings.Where(b => b.upgradePath != null).GroupBy(b => b.upgradePath_id))
        {
            BuildingTemplate first = path.OrderBy(b => b.level).First();
            int before = EntityConfigUtils.GetMaxBuildingCountAtCastle(first, from);
            int after = EntityConfigUtils.GetMaxBuildingCountAtCastle(first, to);
            BuildingTemplate newLevel = path.FirstOrDefault(b =>
            {
                CastleLevelRequirement req = b.requirement as CastleLevelRequirement;
                return req != null && req.minCastleLevel == to;
            });
            if (after > before || newLevel != null)
            {
                result.Add(new BuildingCastleUnlock
                {
                    template = newLevel ?? first,
                    AddCount = Math.Max(0, after - before),
                    IsNew = before == 0 && after > 0,
                    ChangedLevel = newLevel != null
                });
            }
        }
        return result;
    }
}
