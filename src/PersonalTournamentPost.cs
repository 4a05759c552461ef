/// <summary>A personal tournament that has finished and shows its results.</summary>
public class PersonalTournamentPost : PersonalTournamentStage
{
}
