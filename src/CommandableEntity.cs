/// <summary>
/// A component or effect that the player can order around through commands sharing its tag.
/// </summary>
public interface CommandableEntity
{
    string CommandTag { get; }

    void OnReceivedCommand(EntityCommandData commandData);
}
