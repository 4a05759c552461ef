/// <summary>
/// A part of a TileWorld that is ticked with it, in the order the parts were added.
/// </summary>
public abstract class TileWorldComponent
{
    public TileWorld World { get; private set; }

    public WorldSetup Setup
    {
        get { return World.Setup; }
    }

    public TileMap Tiles
    {
        get { return World.Tiles; }
    }

    public WorldOwners Owners
    {
        get { return World.Owners; }
    }

    public virtual void SetWorld(TileWorld world)
    {
        World = world;
    }

    public virtual void Tick(float deltaTime)
    {
    }

    /// <summary>Called once the layout's entities are in the world (or at once when added later).</summary>
    public virtual void InitialEntitiesPopulated()
    {
    }

    public virtual void OnRemoved()
    {
    }
}
