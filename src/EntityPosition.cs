using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Where an entity stands in model space (x, y on the ground, z up), its footprint in tiles and the
/// way it faces. Buildings take up the tiles under their footprint.
/// </summary>
public class EntityPosition : EntityComponent
{
    private Vector3 center;
    private bool hasTiles;
    private TilePosition takenTile;

    /// <summary>Unit vector the entity faces, on the ground plane.</summary>
    public Vector3 Facing = new Vector3(0f, -1f, 0f);

    public event System.Action<EntityPosition> Changed;

    private EntityTemplate template;

    /// <summary>Lets the factory place the entity before it joins a world.</summary>
    public void Init(TileEntity owner)
    {
        template = owner.Template;
    }

    private BuildingTemplate BuildingShape
    {
        get { return template as BuildingTemplate; }
    }

    public Vector3 Center
    {
        get { return center; }
    }

    public int TileWidth
    {
        get { return BuildingShape != null ? Mathf.Max(1, BuildingShape.width) : 1; }
    }

    public int TileHeight
    {
        get { return BuildingShape != null ? Mathf.Max(1, BuildingShape.height) : 1; }
    }

    public float PhysicalRadius
    {
        get { return template != null ? template.physicalRadius : 0f; }
    }

    public float FlightHeight
    {
        get { return template is TroopTemplate ? ((TroopTemplate)template).flightHeight : 0f; }
    }

    /// <summary>Top left corner of the footprint.</summary>
    public Vector3 TopLeft
    {
        get { return GetTopLeftFrom(center); }
    }

    public TilePosition Tile
    {
        get
        {
            Vector3 tl = TopLeft;
            return new TilePosition(Mathf.FloorToInt(tl.x + 0.001f), Mathf.FloorToInt(tl.y + 0.001f));
        }
    }

    public Vector3 GetTopLeftFrom(Vector3 centerPosition)
    {
        return new Vector3(centerPosition.x - TileWidth * 0.5f, centerPosition.y - TileHeight * 0.5f, centerPosition.z);
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        template = parent.Template;
        TakeUpTiles();
    }

    public void SetCenterPosition(Vector3 position)
    {
        bool hadTiles = hasTiles;
        GiveUpTiles();
        center = position;
        if (hadTiles)
        {
            TakeUpTiles();
        }
        OnChanged();
    }

    public void SetTopLeftPosition(float x, float y, float z = 0f)
    {
        SetCenterPosition(new Vector3(x + TileWidth * 0.5f, y + TileHeight * 0.5f, z));
    }

    public void Translate(Vector3 delta)
    {
        if (delta != Vector3.zero)
        {
            SetCenterPosition(center + delta);
        }
    }

    /// <summary>Marks the footprint tiles as covered by this building.</summary>
    public void TakeUpTiles()
    {
        if (entity == null || World == null || Building == null || hasTiles)
        {
            return;
        }
        takenTile = Tile;
        hasTiles = true;
        Tiles.Occupy(entity, takenTile.x, takenTile.y, TileWidth, TileHeight);
    }

    /// <summary>Frees the tiles this building covered, e.g. while it is moved.</summary>
    public void GiveUpTiles()
    {
        if (hasTiles)
        {
            hasTiles = false;
            Tiles.Release(entity, takenTile.x, takenTile.y, TileWidth, TileHeight);
        }
    }

    public bool HasTiles
    {
        get { return hasTiles; }
    }

    public bool IsTileWithinBounds(int x, int y)
    {
        TilePosition tl = Tile;
        return x >= tl.x && y >= tl.y && x < tl.x + TileWidth && y < tl.y + TileHeight;
    }

    public bool IsInRange(Vector3 position, float range)
    {
        Vector3 diff = position - center;
        diff.z = 0f;
        return diff.sqrMagnitude <= range * range;
    }

    public float GetDistanceSquared(TileEntity other)
    {
        Vector3 diff = other.CenterPosition - center;
        diff.z = 0f;
        return diff.sqrMagnitude;
    }

    /// <summary>Distance from the point to this entity's outer edge (footprint for buildings, radius otherwise).</summary>
    public float GetDistanceToOuter(Vector3 point)
    {
        if (Building != null)
        {
            float dx = Mathf.Max(Mathf.Abs(point.x - center.x) - TileWidth * 0.5f, 0f);
            float dy = Mathf.Max(Mathf.Abs(point.y - center.y) - TileHeight * 0.5f, 0f);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
        Vector3 diff = point - center;
        diff.z = 0f;
        return diff.magnitude - PhysicalRadius;
    }

    /// <summary>Distance from this entity's edge to the target's outer edge.</summary>
    public float GetDistanceToOuter(TileEntity target)
    {
        return target.Position.GetDistanceToOuter(center) - (Building != null ? 0f : PhysicalRadius);
    }

    public void FaceVector(Vector3 direction, bool groundOnly = true)
    {
        if (groundOnly)
        {
            direction.z = 0f;
        }
        if (direction.sqrMagnitude > 0.0001f)
        {
            Facing = direction.normalized;
        }
    }

    public void FacePosition(Vector3 position)
    {
        FaceVector(position - center);
    }

    public void FaceToTarget()
    {
        TileEntity target = TargetEntity;
        if (target != null)
        {
            FacePosition(target.CenterPosition);
        }
    }

    /// <summary>Layout coordinates are the top left tile for buildings and the centre otherwise.</summary>
    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        SetModelPosition(to.x, to.y, 0f);
    }

    public void SetModelPosition(float x, float y, float z)
    {
        if (BuildingShape != null)
        {
            SetTopLeftPosition(x, y, z);
        }
        else
        {
            SetCenterPosition(new Vector3(x, y, z));
        }
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        Vector3 p = BuildingShape != null ? (Vector3)Tile.ToVector2() : center;
        to.x = p.x;
        to.y = p.y;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        GiveUpTiles();
    }

    private void OnChanged()
    {
        if (Changed != null)
        {
            Changed(this);
        }
    }

    public override string ToString()
    {
        return center.ToString();
    }
}
