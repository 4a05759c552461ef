using com.torvinex.wolf.model;
using comms;

/// <summary>
/// Also reports each input of a PvP battle to the server as it happens, so an interrupted battle
/// can be checked and resumed.
/// </summary>
public class AuditInputRecorder : InputRecorder
{
    protected override void OnInputExecuted(PlayerInputTO input)
    {
        base.OnInputExecuted(input);
        PVPWorldSetup setup = Setup as PVPWorldSetup;
        if (setup != null && Session.Exists && World.BattleDirector != null && !World.BattleDirector.IsRestoring)
        {
            RecordOngoingBattleInput.CreateAndEnqueue(setup.battleId, setup.GetBattleType(), new[] { input });
        }
    }
}
