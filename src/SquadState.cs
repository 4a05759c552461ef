/// <summary>Squad states as the battle bar names them: an idle squad is one not yet spent.</summary>
public static class SquadState
{
    public const Squad.SquadSpendState Idle = Squad.SquadSpendState.NotSpent;
}
