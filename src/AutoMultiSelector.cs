/*
 * Extends a wall selection in the world editor along straight lines from the first selected
 * entity. HasNext walks right, left, down and up from that tile and reports whether any unbroken
 * run of walls holds one not yet selected. Next gathers such walls into a new list without
 * changing editor.Selections, ending each direction at a gap or where the line meets a crossing
 * wall. GetWall backs both: it returns a tile's building only when its template counts as a wall.
 */
using System.Collections.Generic;

public static class AutoMultiSelector
{
    public static bool HasNext (WorldEditor editor)
    {
        if (CanSelectWallInDirection(editor, 1, 0))
        {
            return true;
        }

        if (CanSelectWallInDirection(editor, -1, 0))
        {
            return true;                
        }

        if (CanSelectWallInDirection(editor, 0, 1))
        {                
            return true;
        }

        if (CanSelectWallInDirection(editor, 0, -1))
        {
            return true;
        }

        return false;
    }

    public static List<EntitySelectable> Next (WorldEditor editor)
    {            
        List<EntitySelectable> addedSelection = new List<EntitySelectable>();

        // With nothing selected there is no origin, so the result is empty.
        if (editor.Selections.Count == 0)
        {
            return addedSelection;
        }

        EntitySelectable sel = editor.Selections[0];

        // The first selection must be a wall; other selections are ignored even when they are
        // walls.
        if (!EntityConfigUtils.IsWall(sel.Template))
        {
            // Only supported for WALLS!
            return addedSelection;
        }

        // Go right    
        SelectWallInDirection(editor, addedSelection, 1, 0);

        // Go left
        SelectWallInDirection(editor, addedSelection, -1, 0);

        // Go down    
        SelectWallInDirection(editor, addedSelection, 0, 1);

        // Go up
        SelectWallInDirection(editor, addedSelection, 0, -1);
    
        return addedSelection;
    }

    /// <summary>
    /// Walls that are already selected do not end the walk; it goes on past them and stops only at
    /// the first tile without a wall.
    /// </summary>
    static bool CanSelectWallInDirection (WorldEditor editor, int x, int y)
    {
        if (editor.Selections.Count == 0)
        {
            return false;
        }

        EntitySelectable sel = editor.Selections[0];
        TilePosition pos = sel.Position.Tile;

        while (true)
        {
            pos.x += x;
            pos.y += y;

            TileEntity wall = GetWall(editor, pos.x, pos.y);

            if (wall != null)
            {
                if (!editor.Selections.Contains(wall.Selectable))
                {
                    return true;
                }
            }
            else
            {
                break;
            }
        }

        return false;
    }

    static void SelectWallInDirection (WorldEditor editor, List<EntitySelectable> addedSelection, int x, int y)
    {
        EntitySelectable sel = editor.Selections[0];
        TilePosition pos = sel.Position.Tile;
        bool isHorizontal = x != 0;
        // Starting as true lets the first wall next to the origin be taken even if it is a corner.
        bool prevIsCorner = true;

        while (true)
        {
            // Adjust the position    
            pos.x += x;
            pos.y += y;

            // Check if a wall is at that position
            TileEntity wall = GetWall(editor, pos.x, pos.y);
            if (wall != null)
            {
                // Check if this is the last wall
                bool isCorner = false;
                // A wall counts as a corner when another wall touches it on either side
                // perpendicular to the direction of travel.
                if (isHorizontal)
                {
                    if (GetWall(editor, pos.x, pos.y - 1) != null || GetWall(editor, pos.x, pos.y + 1) != null)
                    {
                        isCorner = true;
                    }
                }

                if (!isHorizontal)
                {
                    if (GetWall(editor, pos.x + 1, pos.y) != null || GetWall(editor, pos.x - 1, pos.y) != null)
                    {
                        isCorner = true;
                    }
                }


                // Check if it is selected already
                if (!editor.Selections.Contains(wall.Selectable) && !addedSelection.Contains(wall.Selectable))
                {
                    // A corner right after a plain wall ends the run before that corner is added.
                    // Moving right, if x+1 is plain and x+2 has a wall above it, only x+1 is
                    // added. A corner that follows another corner is still taken.
                    if (isCorner && !prevIsCorner)
                    {
                        break;
                    }

                    // If not, select it
                    addedSelection.Add(wall.Selectable);

                    prevIsCorner = isCorner;
                }
                else
                {
                    // Walls that are already selected are stepped over rather than stopping the
                    // run, and they reset the flag so that a corner right after them is still
                    // taken.
                    prevIsCorner = true;
                }
            }
            else
            {
                // If not, break the loop
                break;
            }
        }
    }

    static TileEntity GetWall (WorldEditor editor, int x, int y)
    {
        TileContainer container = editor.World.Tiles.GetBounded(x, y);

        // A null container from GetBounded is treated the same as an empty tile.
        if (container != null && container.BuildingEntity != null)
        {
            TileEntity wall = container.BuildingEntity;

            if (EntityConfigUtils.IsWall(wall.Template))
            {
                return wall;
            }
        }

        return null;
    }
}
