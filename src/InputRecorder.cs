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
        world.Inputs.InputExecuted += OnInputExecuted;
    }

    protected virtual void OnInputExecuted(PlayerInputTO input)
    {
        Inputs.Add(input);
    }

    public void PopulateToTO(BattleResultTO result)
    {
        BattleReplayTO replay = result.replay ?? new BattleReplayTO();
        if (World.AttackerState != null)
        {
            World.AttackerState.PopulateToSetupTo(replay);
        }
        replay.inputs = Inputs.ToArray();
        result.replay = replay;
    }
}
