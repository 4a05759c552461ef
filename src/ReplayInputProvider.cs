using System.Collections.Generic;
using com.torvinex.wolf.model;

/// <summary>
/// Plays back recorded inputs; live inputs are ignored while it drives the world.
/// </summary>
public class ReplayInputProvider : InputProvider
{
    private readonly List<PlayerInputTO> inputs = new List<PlayerInputTO>();

    public void PopulateFromTO(IEnumerable<PlayerInputTO> recorded)
    {
        if (recorded != null)
        {
            inputs.AddRange(recorded);
        }
    }

    public override void SetWorld(TileWorld world)
    {
        base.SetWorld(world);
        // The attacker gets the replay's own squads, titan and boosts, so the recorded deploys find them.
        ReplayWorldSetup setup = world.Setup as ReplayWorldSetup;
        if (setup != null && world.AttackerState != null)
        {
            world.AttackerState.PopulateFromSetupTo(setup.resultTo.replay);
        }
        foreach (PlayerInputTO input in inputs)
        {
            world.Inputs.Enqueue(input);
        }
    }
}
