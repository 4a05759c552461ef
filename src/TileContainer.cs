/// <summary>
/// One tile of the map: remembers the building whose footprint covers it.
/// </summary>
public class TileContainer
{
    public readonly int X;
    public readonly int Y;

    public TileEntity BuildingEntity;

    public TileContainer(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>True when a live, non-placeholder building stands on this tile.</summary>
    public bool HasPlacedBuilding
    {
        get
        {
            return BuildingEntity != null && !BuildingEntity.IsRemoved && (BuildingEntity.Selectable == null || !BuildingEntity.Selectable.Placeholder);
        }
    }
}
