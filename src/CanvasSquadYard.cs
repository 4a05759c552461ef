using com.torvinex.wolf.model;

/// <summary>
/// Home-village squad yard: knows which of the player's selected squads it shows.
/// </summary>
public class CanvasSquadYard : EntityComponent
{
    public event System.Action<CanvasSquadYard> SquadChanged;

    public Squad Squad { get; private set; }

    public void SetSquad(BattleSquadTO[] squads, int index)
    {
        Squad = squads != null && index >= 0 && index < squads.Length ? Squad.CreateFromTO(squads[index]) : null;
        if (SquadChanged != null)
        {
            SquadChanged(this);
        }
    }
}
