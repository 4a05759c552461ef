using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints areas of the ground grid, e.g. the area swept by a multi-selection in the village editor.
/// </summary>
public class WorldGridView : MonoBehaviour
{
    public readonly Dictionary<TilePosition, Color> Colors = new Dictionary<TilePosition, Color>();

    public void ClearGrid()
    {
        Colors.Clear();
    }

    public void SetGridColor(TilePosition start, int width, int height, Color color)
    {
        for (int y = start.y; y < start.y + height; y++)
        {
            for (int x = start.x; x < start.x + width; x++)
            {
                Colors[new TilePosition(x, y)] = color;
            }
        }
    }
}
