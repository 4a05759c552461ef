/// <summary>Keys of the per-player counters and timestamps (roosters) stored on the server.</summary>
public enum RoosterType
{
    InventoryViewTime,
    TitanDefenceSetup,
    TitanWarSetup
}
