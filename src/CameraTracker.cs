using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notes where the battle camera looks, a few times a second, so the battle can be followed the
/// same way later.
/// </summary>
public class CameraTracker : TileWorldComponent
{
    private const int TICKS_PER_SAMPLE = 5;

    public readonly List<KeyValuePair<uint, Vector3>> Samples = new List<KeyValuePair<uint, Vector3>>();

    public override void Tick(float deltaTime)
    {
        WorldView view = WorldView.Current;
        if (view && view.World == World && World.TickNumber % TICKS_PER_SAMPLE == 0)
        {
            Vector3 point = view.GetGroundPointFromScreenCenter();
            if (Samples.Count == 0 || Samples[Samples.Count - 1].Value != point)
            {
                Samples.Add(new KeyValuePair<uint, Vector3>(World.TickNumber, point));
            }
        }
    }
}
