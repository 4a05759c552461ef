using UnityEngine;

/// <summary>
/// Whole tile coordinates on the world map; a negative x or y marks "no position found".
/// </summary>
public struct TilePosition
{
    public int x;
    public int y;

    public TilePosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public override string ToString()
    {
        return "(" + x + "," + y + ")";
    }
}
