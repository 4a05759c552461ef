using com.torvinex.wolf.model;

/// <summary>
/// Source of a battle's player inputs; the world carries them out through WorldInputs.
/// </summary>
public abstract class InputProvider : TileWorldComponent
{
    public virtual void AddDeploySquad(Squad squad, int x, int y)
    {
    }

    public virtual void AddCommandUnit(string commandTag, int x, int y)
    {
    }

    public virtual void AddEnded()
    {
    }
}
