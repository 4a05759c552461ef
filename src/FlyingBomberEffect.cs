/*
 * Lets a player command a flying entity. OnReceivedCommand stores a destination over the given
 * tile, and each Tick moves the entity toward that point at flightSpeed; on arrival it spends one
 * ammo and casts its primary ability at the point. Ammo refills one at a time every refillSeconds
 * while it is below maxAmmo. CommandTag is built from the effect template and the squad id, which
 * is 0 when the entity has no squad.
 */
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A bomb runner the player commands: told a ground point, it flies there and casts its primary
/// ability on arrival, using one bomb; bombs refill over time up to the maximum.
/// </summary>
public class FlyingBomberEffect : EntityEffect, CommandableEntityWDisplay
{
    private readonly BombRunnerEffect bomber;
    private string commandTag;
    private float refillLeft;
    private Vector3? destination;

    public FlyingBomberEffect(EffectTemplate template) : base(template)
    {
        bomber = template.bombRunnerEffect;
        CommandAmmoLeft = bomber.startingAmmo;
        refillLeft = bomber.refillSeconds;
    }

    public string CommandTag
    {
        get { return commandTag; }
    }

    public TileEntity Entity
    {
        get { return entity; }
    }

    public int CommandAmmoLeft { get; private set; }

    public float CommandSecondsLeft
    {
        // Reports -1 when the ammo is full or the template has no refill time.
        get { return CommandAmmoLeft < bomber.maxAmmo && bomber.refillSeconds > 0f ? refillLeft : -1f; }
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        EntitySquadController squad = parent.FindComponent<EntitySquadController>();
        commandTag = CommandableEntityUtils.GetCommandableTag(EffectTemplate, squad != null ? squad.Squad.Id : 0);
    }

    public void OnReceivedCommand(EntityCommandData commandData)
    {
        // Commands are ignored without ammo; a new command during flight replaces the destination,
        // and ammo is spent only on arrival.
        if (CommandAmmoLeft != 0 && !entity.IsRemoved)
        {
            // The +0.5 aims at the tile centre, and the entity keeps its flight height.
            destination = new Vector3(commandData.x + 0.5f, commandData.y + 0.5f, Position.FlightHeight);
        }
    }

    public override void Tick(float deltaTime)
    {
        // The timer runs only below max ammo; when it reaches 0 it restarts from the full
        // interval, dropping any overshoot.
        if (CommandAmmoLeft < bomber.maxAmmo && bomber.refillSeconds > 0f && (refillLeft -= deltaTime) <= 0f)
        {
            refillLeft = bomber.refillSeconds;
            CommandAmmoLeft++;
        }
        if (destination.HasValue)
        {
            // Each step is at most speed times delta, for example speed 4 and delta 0.05 give 0.2
            // units, and the speed has a floor of 0.1.
            Vector3 step = Vector3.ClampMagnitude(destination.Value - CenterPosition, Mathf.Max(0.1f, bomber.flightSpeed) * deltaTime);
            Position.FaceVector(step);
            Position.Translate(TileWorldUtils.Round(step, 3));
            // Being within 0.1 of the destination counts as arrival.
            if (Position.IsInRange(destination.Value, 0.1f))
            {
                CommandAmmoLeft--;
                if (Abilities.PrimaryAbility != null)
                {
                    Abilities.CastCustomAbilityImmediately(Abilities.PrimaryAbility, new CastData(entity, entity, destination.Value));
                }
                // Cleared so that each command casts only once.
                destination = null;
            }
        }
        base.Tick(deltaTime);
    }
}
