using System;
using UnityEngine;

/// <summary>
/// Lets the player select an entity in the village and move it around; while moving the entity
/// frees its tiles and takes them again where it is dropped.
/// </summary>
public class EntitySelectable : EntityComponent
{
    public event Action<EntitySelectable, bool> SelectionChanged;
    public event Action<EntitySelectable> StartedMoving;
    public event Action<EntitySelectable, Vector3> FinishedMoving;
    public event Action<EntitySelectable> CancelledMoving;

    private bool selected;

    /// <summary>A building shown only to be placed; it is not part of the village yet.</summary>
    public bool Placeholder;

    public bool Moving { get; private set; }

    /// <summary>True once a move has shifted the entity away from where it started.</summary>
    public bool Moved { get; private set; }

    public Vector3 PositionBeforeMove { get; private set; }

    public bool Selected
    {
        get { return selected; }
        set
        {
            if (selected != value)
            {
                selected = value;
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, value);
                }
            }
        }
    }

    /// <summary>Obstacles stay where they are; everything else can be moved.</summary>
    public bool Movable
    {
        get { return Building == null || !Building.IsRemovableObstacle(); }
    }

    public void StartMoving()
    {
        if (!Moving)
        {
            Moving = true;
            Moved = false;
            PositionBeforeMove = Position.Center;
            Position.GiveUpTiles();
            if (StartedMoving != null)
            {
                StartedMoving(this);
            }
        }
    }

    public void UpdateMoving(Vector3 delta)
    {
        if (Moving)
        {
            Position.SetCenterPosition(PositionBeforeMove + delta);
            Moved |= delta != Vector3.zero;
        }
    }

    /// <summary>True when the entity's footprint lies inside the map on free tiles.</summary>
    public bool IsValid()
    {
        if (Building == null)
        {
            return true;
        }
        TilePosition tile = Position.Tile;
        return Tiles.IsAreaFree(tile.x, tile.y, Position.TileWidth, Position.TileHeight, entity);
    }

    public void FinishMoving()
    {
        Vector3 previous = Moving ? PositionBeforeMove : Position.Center;
        Moving = false;
        if (!Placeholder && IsValid())
        {
            Position.TakeUpTiles();
        }
        if (FinishedMoving != null)
        {
            FinishedMoving(this, previous);
        }
    }

    public void CancelMoving()
    {
        if (Moving)
        {
            Moving = false;
            Position.SetCenterPosition(PositionBeforeMove);
            Position.TakeUpTiles();
            if (CancelledMoving != null)
            {
                CancelledMoving(this);
            }
        }
    }

    public override void PopulateViewComponents(GameObject go)
    {
        base.PopulateViewComponents(go);
        if (go.GetComponent<EntitySelectableView>() == null)
        {
            go.AddComponent<EntitySelectableView>();
        }
    }
}
