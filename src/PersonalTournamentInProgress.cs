/// <summary>A personal tournament whose fights are running.</summary>
public class PersonalTournamentInProgress : PersonalTournamentStage
{
}
