using UnityEngine;

/// <summary>
/// Marks a wall piece; it knows which neighbouring wall pieces it joins up with.
/// </summary>
public class EntityLargeWall : EntityComponent
{
    /// <summary>Neighbouring wall pieces, left, right, below and above.</summary>
    public TileEntity[] GetNeighbours()
    {
        TileEntity[] result = new TileEntity[4];
        TilePosition tile = Position.Tile;
        int[] dx = { -1, Position.TileWidth, 0, 0 };
        int[] dy = { 0, 0, -1, Position.TileHeight };
        for (int i = 0; i < 4; i++)
        {
            TileContainer c = Tiles.Get(tile.x + dx[i], tile.y + dy[i]);
            if (c != null && c.HasPlacedBuilding && c.BuildingEntity.FindComponent<EntityLargeWall>() != null)
            {
                result[i] = c.BuildingEntity;
            }
        }
        return result;
    }
}
