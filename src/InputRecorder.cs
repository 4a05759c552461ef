/*
 * Collects each input that the world's input channel reports as executed, in execution order, and
 * writes them into a battle result along with the battle's setup facts. SetWorld must run before
 * inputs execute, because it subscribes the handler. PopulateToTO then fills in the replay, the
 * battle identity and both players, and it adds the outcome only when a battle director exists.
 */
using System.Collections.Generic;
using com.torvinex.wolf.model;

/// <summary>
/// Keeps the inputs carried out in a battle so the battle result can hold a full replay.
/// </summary>
public class InputRecorder : TileWorldComponent
{
    public readonly List<PlayerInputTO> Inputs = new List<PlayerInputTO>();

    public override void SetWorld(TileWorld world)
    {
        base.SetWorld(world);
        // Inputs carried out before this subscription are not recorded.
        world.Inputs.InputExecuted += OnInputExecuted;
    }

    protected virtual void OnInputExecuted(PlayerInputTO input)
    {
        Inputs.Add(input);
    }

    public void PopulateToTO(BattleResultTO result)
    {
        // An existing replay on the result is reused and filled in, so fields set on it earlier
        // stay.
        BattleReplayTO replay = result.replay ?? new BattleReplayTO();
        if (World.AttackerState != null)
        {
            World.AttackerState.PopulateToSetupTo(replay);
        }
        replay.inputs = Inputs.ToArray();
        result.replay = replay;

        // The battle's facts, as the server saves them and a replay reads them back.
        WorldSetup setup = World.Setup;
        BattleWorldSetup battleSetup = setup as BattleWorldSetup;
        PVPWorldSetup pvpSetup = setup as PVPWorldSetup;
        // If the setup is not a battle setup, the result keeps the battle id it already had.
        result.battleId = battleSetup != null ? battleSetup.BattleId : result.battleId;
        result.type = setup.GetBattleType();
        result.snapshotTimestamp = setup.SnapshotTimestamp.HasValue ? DateUtils.DateTimeToUnixMSTimestamp(setup.SnapshotTimestamp.Value) : 0;
        result.raidable = setup.Raidable;
        result.contestNodeId = pvpSetup != null ? pvpSetup.ContestNodeId : null;
        PopulatePlayer(setup.Attacker, out result.attackerClide, out result.attackerName, out result.attackerAlliance, out result.attackerPerkIds);
        PopulatePlayer(setup.Defender, out result.defenderClide, out result.defenderName, out result.defenderAlliance, out result.defenderPerkIds);
        BattleDirector director = World.BattleDirector;
        if (director != null)
        {
            // Without a director, the timestamp, winner and destruction keep the result's earlier
            // values.
            result.timestamp = (ulong)director.GetBattleTimeStamp();
            result.attackerWon = director.AttackerWon;
            result.destruction = director.GetDestructionDonePercent();
        }
    }

    private static void PopulatePlayer(WorldPlayerInfo player, out string clide, out string name, out AllianceTO alliance, out string[] perkIds)
    {
        clide = player.Clide;
        name = player.Name;
        alliance = player.Alliance != null ? player.Alliance.PopulateToTO() : null;
        // A player without perks gets an empty array, not null.
        perkIds = player.Perks != null ? player.Perks.Ids : new string[0];
    }
}
