using com.torvinex.wolf.config;

/// <summary>What a requirement is checked against: the player, the thing being bought or built (if any) and the current UI context.</summary>
public class RequirementContext
{
    public UserProfile Profile;
    public EntityTemplate Target;
    public ClientContext ClientContext;

    public RequirementContext(UserProfile profile, EntityTemplate target = null, ClientContext clientContext = null)
    {
        Profile = profile;
        Target = target;
        ClientContext = clientContext;
    }
}
