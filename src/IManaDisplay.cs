/// <summary>
/// A UI that shows the attacker's mana, possibly lagging behind the real value while it animates.
/// </summary>
public interface IManaDisplay
{
    bool IsAlive();

    int GetDisplayedMana();
}
