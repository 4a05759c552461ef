/// <summary>
/// Pairs a boost definition from config with how many of it the player owns.
/// </summary>
public class OwnedBoost
{
    public com.torvinex.wolf.config.BaseBoost boost;
    public int Count;

    public OwnedBoost(com.torvinex.wolf.config.BaseBoost b)
    {
        boost = b;
    }
}
