/// <summary>Troop count selectors for Squad.GetNumTroops: Idle counts the squad's own slots, no bonus slots.</summary>
public static class TroopState
{
    public const int Idle = 0;
}
