using ClientSimulation;
using com.torvinex.wolf.model;

/// <summary>The player's friends as last sent by the server.</summary>
public class PlayerFriends : PlayerComponent
{
    public FriendsCollectionTO friendsTO = new FriendsCollectionTO();

    public void Update(FriendsCollectionTO friends)
    {
        friendsTO = friends ?? new FriendsCollectionTO();
    }
}
