/// <summary>
/// Options for turning an entity's stats into display lines; with an entity its effects are
/// counted in.
/// </summary>
public class EntityStatSettings
{
    public TileEntity Entity;
}
