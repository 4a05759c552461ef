/*
 * Turns the local player's deploy, unit command and end actions into input records. Each record
 * carries its type and the world's tick number read at the time of the call. Records go onto the
 * world's input queue in call order.
 */
using com.torvinex.wolf.model;

/// <summary>
/// Inputs made by the player on this device, stamped with the coming tick.
/// </summary>
public class UnityInputProvider : InputProvider
{
    /// <summary>
    /// All three Add methods use this, so every record gets its type and tick in one place. The
    /// caller then fills in only the payload field that matches the type.
    /// </summary>
    private PlayerInputTO Stamp(PlayerInputTO.Type type)
    {
        return new PlayerInputTO { type = type, tickNumber = World.TickNumber };
    }

    public override void AddDeploySquad(Squad squad, int x, int y)
    {
        PlayerInputTO input = Stamp(PlayerInputTO.Type.DeploySquad);
        input.deploySquad = new DeploySquadTO { squardId = squad.Id, x = x, y = y };
        World.Inputs.Enqueue(input);
    }

    public override void AddCommandUnit(string commandTag, int x, int y)
    {
        PlayerInputTO input = Stamp(PlayerInputTO.Type.CommandUnit);
        input.commandUnit = new CommandUnitTO { commandTag = commandTag, x = x, y = y };
        World.Inputs.Enqueue(input);
    }

    public override void AddEnded()
    {
        World.Inputs.Enqueue(Stamp(PlayerInputTO.Type.Ended));
    }
}
