using com.torvinex.wolf.model;
using comms;

/// <summary>
/// Also reports a PvP battle's start and each of its inputs to the server as they happen, so an
/// interrupted battle can be checked and resumed.
/// </summary>
public class AuditInputRecorder : InputRecorder
{
    protected override void OnInputExecuted(PlayerInputTO input)
    {
        base.OnInputExecuted(input);
        PVPWorldSetup setup = Setup as PVPWorldSetup;
        if (setup != null && Session.Exists && World.BattleDirector != null && !World.BattleDirector.IsRestoring)
        {
            // The battle's first input starts its record, with the squads, titan and boosts a resumed battle is set up from.
            if (Inputs.Count == 1)
            {
                RecordOngoingBattleStart.CreateAndEnqueue(setup.battleId, setup.GetBattleType(), World.AttackerState.PopulateToSetupTo(new BattleReplayTO()));
            }
            RecordOngoingBattleInput.CreateAndEnqueue(setup.battleId, setup.GetBattleType(), new[] { input });
        }
    }
}
