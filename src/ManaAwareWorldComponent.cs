/// <summary>
/// A world component that hands out mana to the mana-aware entities registered with it.
/// </summary>
public interface ManaAwareWorldComponent
{
    void RegisterManaAware(ManaAwareEntity component);

    void UnregisterManaAware(ManaAwareEntity component);
}
