/// <summary>
/// A commandable that shows its remaining uses and time on a battle button.
/// </summary>
public interface CommandableEntityWDisplay : CommandableEntity
{
    TileEntity Entity { get; }

    /// <summary>Commands left; negative means unlimited.</summary>
    int CommandAmmoLeft { get; }

    /// <summary>Seconds left to give commands; negative means no limit.</summary>
    float CommandSecondsLeft { get; }
}
