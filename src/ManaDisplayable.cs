using System;

/// <summary>
/// Something whose mana can be drawn as a bar over an entity.
/// </summary>
public interface ManaDisplayable
{
    event Action ManaChanged;

    int Mana { get; }

    int MaxMana { get; }
}
