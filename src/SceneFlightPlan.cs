/// <summary>
/// Describes a move between scenes (home, battle, maps): where it comes from and where it goes,
/// so the views can animate and focus the right place on arrival.
/// </summary>
public class SceneFlightPlan
{
    public class Stop
    {
        public BaseSceneView View;
        public TileWorld World;
        public string ProjectId;
        public string NodeId;
    }

    public readonly Stop From = new Stop();
    public readonly Stop To = new Stop();

    /// <summary>Skips the transition animations.</summary>
    public bool Instant;
}
