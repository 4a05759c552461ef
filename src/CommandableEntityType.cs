/// <summary>How a troop can be commanded in battle, from its passive effects.</summary>
public enum CommandableEntityType
{
    None = 0,
    Location
}
