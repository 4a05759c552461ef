using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid of tiles of a world, holding which building occupies each tile, plus range queries
/// over the world's entities.
/// </summary>
public class TileMap
{
    public delegate bool EntityInRangeDelegate(TileEntity entity, float distance);

    public readonly int Width;
    public readonly int Height;

    private readonly TileWorld world;
    private readonly TileContainer[] tiles;
    private readonly List<KeyValuePair<float, TileEntity>> found = new List<KeyValuePair<float, TileEntity>>();

    public TileMap(TileWorld world, int width, int height)
    {
        this.world = world;
        Width = width;
        Height = height;
        tiles = new TileContainer[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                tiles[y * width + x] = new TileContainer(x, y);
            }
        }
    }

    /// <summary>Number of range searches made, used to spread defence searches over ticks.</summary>
    public int SearchCount { get; private set; }

    public bool InRange(int x, int y)
    {
        return x >= 0 && y >= 0 && x < Width && y < Height;
    }

    /// <summary>The tile at x,y, or null outside the map.</summary>
    public TileContainer Get(int x, int y)
    {
        return InRange(x, y) ? tiles[y * Width + x] : null;
    }

    /// <summary>The tile at x,y clamped into the map.</summary>
    public TileContainer GetBounded(int x, int y)
    {
        return tiles[Mathf.Clamp(y, 0, Height - 1) * Width + Mathf.Clamp(x, 0, Width - 1)];
    }

    /// <summary>Visits the tiles of the inclusive area inside the map until the callback returns false.</summary>
    public void ForEachTileContainerInArea(int x1, int y1, int x2, int y2, Func<TileContainer, bool> callback)
    {
        for (int y = Math.Max(0, y1); y <= Math.Min(Height - 1, y2); y++)
        {
            for (int x = Math.Max(0, x1); x <= Math.Min(Width - 1, x2); x++)
            {
                if (!callback(tiles[y * Width + x]))
                {
                    return;
                }
            }
        }
    }

    public bool IsAreaFree(int x, int y, int width, int height, TileEntity ignore = null)
    {
        bool free = true;
        if (!InRange(x, y) || !InRange(x + width - 1, y + height - 1))
        {
            return false;
        }
        ForEachTileContainerInArea(x, y, x + width - 1, y + height - 1, c =>
        {
            free = !c.HasPlacedBuilding || c.BuildingEntity == ignore;
            return free;
        });
        return free;
    }

    /// <summary>Marks the free tiles of the area as covered by the building.</summary>
    public void Occupy(TileEntity building, int x, int y, int width, int height)
    {
        ForEachTileContainerInArea(x, y, x + width - 1, y + height - 1, c =>
        {
            if (!c.HasPlacedBuilding)
            {
                c.BuildingEntity = building;
            }
            return true;
        });
    }

    /// <summary>Frees the tiles of the area that the building covers.</summary>
    public void Release(TileEntity building, int x, int y, int width, int height)
    {
        ForEachTileContainerInArea(x, y, x + width - 1, y + height - 1, c =>
        {
            if (c.BuildingEntity == building)
            {
                c.BuildingEntity = null;
            }
            return true;
        });
    }

    /// <summary>
    /// Calls back for each live entity whose outer edge lies between minRange and maxRange of the
    /// point, nearest first when sorted, until the callback returns false.
    /// </summary>
    public void ForEachEntityInRange(Vector3 center, float minRange, float maxRange, EntityInRangeDelegate callback, bool sorted = false)
    {
        found.Clear();
        List<TileEntity> entities = world.Entities.Entities;
        for (int i = 0; i < entities.Count; i++)
        {
            TileEntity e = entities[i];
            if (e.IsRemoved)
            {
                continue;
            }
            float distance = e.Position.GetDistanceToOuter(center);
            if (distance >= minRange && distance <= maxRange)
            {
                found.Add(new KeyValuePair<float, TileEntity>(distance, e));
            }
        }
        if (sorted)
        {
            found.Sort((a, b) => a.Key.CompareTo(b.Key));
        }
        var list = found.ToArray();
        foreach (var pair in list)
        {
            if (!callback(pair.Value, pair.Key))
            {
                break;
            }
        }
    }

    public void SearchedEntity()
    {
        SearchCount++;
    }
}
