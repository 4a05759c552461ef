/*
 * Holds player inputs until the world's tick number reaches their stamp. It then logs each input,
 * raises InputExecuted and applies it to the battle director or to one of the user's commandable
 * units. Queued spells are all flushed in one Tick, in queue order.
 */
using System.Collections.Generic;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// Carries out the player's battle inputs at the tick they are stamped with (so replays repeat
/// the battle exactly) and tells the recorders about each one before carrying it out. Spells are
/// cast on the next tick.
/// </summary>
public class WorldInputs : TileWorldComponent
{
    /// <summary>
    /// The list is not sorted, so inputs due on the same tick run in the order they were enqueued.
    /// </summary>
    private readonly List<PlayerInputTO> pending = new List<PlayerInputTO>();
    private readonly List<KeyValuePair<Spell, Vector3>> pendingSpells = new List<KeyValuePair<Spell, Vector3>>();

    public event System.Action<PlayerInputTO> InputExecuted;

    public void Enqueue(PlayerInputTO input)
    {
        pending.Add(input);
    }

    public void CastSpell(Spell spell, int x, int y)
    {
        pendingSpells.Add(new KeyValuePair<Spell, Vector3>(spell, new Vector3(x, y, 0f)));
    }

    /// <summary>The ground point under the pointer, in tile coordinates.</summary>
    public Vector3 GetDeployPositionFromView(WorldView view, Vector3 screenPosition)
    {
        return view.GetGroundPointFromScreen(screenPosition);
    }

    public override void Tick(float deltaTime)
    {
        for (int i = 0; i < pending.Count; i++)
        {
            PlayerInputTO input = pending[i];
            // Late inputs run at once rather than being dropped. At tick 40, inputs stamped 38 and
            // 40 both run, and one stamped 41 waits.
            if (input.tickNumber <= World.TickNumber)
            {
                // Decrementing i after RemoveAt keeps the loop from skipping the element that
                // shifts into this slot.
                pending.RemoveAt(i--);
                Execute(input);
            }
        }
        BattleDirector director = World.BattleDirector;
        // Looping over a copy lets each spell be removed inside the loop. With no director the
        // spells are dropped, not kept for later.
        foreach (var pair in pendingSpells.ToArray())
        {
            pendingSpells.Remove(pair);
            if (director != null)
            {
                director.CastSpell(pair.Key, pair.Value);
            }
        }
    }

    private void Execute(PlayerInputTO input)
    {
        BattleDirector director = World.BattleDirector;
        World.WorldSession.RecordLog("IN {0} {1}", input.type, input.tickNumber);
        // Listeners get the input even when it is then ignored for lack of a director or of its
        // data.
        if (InputExecuted != null)
        {
            InputExecuted(input);
        }
        switch (input.type)
        {
            case PlayerInputTO.Type.DeploySquad:
                if (director != null && input.deploySquad != null)
                {
                    director.DeploySquad(input.deploySquad.squardId, input.deploySquad.x, input.deploySquad.y);
                }
                break;
            case PlayerInputTO.Type.CommandUnit:
                if (input.commandUnit != null)
                {
                    // Only the user owner's units are looked up by command tag, and an unknown tag
                    // does nothing.
                    CommandableEntity commandable = Owners.UserOwner.FindCommandable(input.commandUnit.commandTag);
                    if (commandable != null)
                    {
                        EntityCommandData data = new EntityCommandData(input.commandUnit.commandTag);
                        data.x = input.commandUnit.x;
                        data.y = input.commandUnit.y;
                        commandable.OnReceivedCommand(data);
                    }
                }
                break;
            case PlayerInputTO.Type.Ended:
                if (director != null)
                {
                    director.Retreat();
                }
                break;
        }
    }
}
