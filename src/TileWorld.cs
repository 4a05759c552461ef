/*
 * Builds a world from its WorldSetup and runs it in fixed steps. The constructor creates the
 * random sources and the tile map, then adds the built-in components in a set order. The setup
 * then attaches its own components, the layout's entities are populated, and every component is
 * told the initial entities are in. Tick then runs every component in the order it was added, with
 * WithinEngine held true. FindComponent caches its lookups by type, and every add or remove clears
 * that cache.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// A deterministic tile world (home village, battle, replay...) built from a WorldSetup: its map,
/// owners, entities and world components, advanced in fixed ticks.
/// </summary>
public class TileWorld
{
    /// <summary>Fixed simulation step: 15 ticks per second.</summary>
    public const float TICK_DELTA_TIME = 1f / 15f;

    /// <summary>The world the game is currently showing.</summary>
    public static TileWorld Primary;

    public readonly WorldSetup Setup;
    public readonly TileMap Tiles;
    public readonly TileRandom Random;
    public readonly SARandom UnSyncedRandom;

    private readonly List<TileWorldComponent> components = new List<TileWorldComponent>();
    private readonly Dictionary<Type, TileWorldComponent> componentCache = new Dictionary<Type, TileWorldComponent>();

    public bool Paused;
    public uint TickNumber;
    public float TickDeltaTime = TICK_DELTA_TIME;

    public TileWorld(WorldSetup setup)
    {
        Setup = setup;
        Random = new TileRandom(this);
        // The seed comes from the machine's tick counter, so it differs from run to run, unlike
        // Random, which is built from the world. Masking with 0x7fffffff clears the sign bit,
        // because TickCount can wrap to a negative number.
        UnSyncedRandom = new SARandom(Environment.TickCount & 0x7fffffff);
        Tiles = new TileMap(this, setup.Width, setup.Height);
        // Without a ServerTime instance, the device's UTC clock is used as the starting server
        // time.
        ServerTimeAtTick = ServerTime.Instance != null ? ServerTime.Instance.GetCurrentTime() : DateTime.UtcNow;

        // The finally block resets WithinEngine even when a component or the layout population
        // throws during construction.
        WithinEngine = true;
        try
        {
            // Initialised is still false here, so Add does not call InitialEntitiesPopulated on
            // these components early. The order they are added here is the order they are ticked
            // in.
            Owners = Add(new WorldOwners());
            Determinism = Add(new WorldDeterminism());
            Entities = Add(new WorldEntities());
            EffectsCaster = Add(new EffectsFactory());
            AbilitiesCaster = Add(new AbilityCaster());
            DisplayBridge = Add(new WorldDisplayBridge());
            GlobalBuildingEffectsList = Add(new GlobalBuildingEffects());
            Triggers = Add(new WorldTriggers());
            Inputs = Add(new WorldInputs());
            // A null type in the setup falls back to the base class. Activator.CreateInstance
            // needs the type to have a public parameterless constructor.
            Factory = Add((EntityFactory)Activator.CreateInstance(setup.Factory ?? typeof(EntityFactory)));
            WorldSession = Add((WorldSession)Activator.CreateInstance(setup.WorldSession ?? typeof(WorldSession)));

            setup.AttachWorldComponents(this);

            if (setup.Layout != null)
            {
                // This runs after the setup's own components are attached, so the layout's
                // entities go into a world that already holds all of them.
                Factory.PopulateFromLayoutTO(setup.Layout);
            }

            // Initialised is set before the loop, so a component added from inside
            // InitialEntitiesPopulated gets that call straight from Add.
            Initialised = true;
            for (int i = 0; i < components.Count; i++)
            {
                components[i].InitialEntitiesPopulated();
            }
            setup.OnTileWorldInitialised(this);
        }
        finally
        {
            WithinEngine = false;
        }
        Logger.InfoCh("tileworld", "Created world " + setup.GetType().Name + " with " + Entities.Entities.Count + " entities.");
    }

    public bool Initialised { get; private set; }

    /// <summary>True while the world itself runs (creation and ticks).</summary>
    public bool WithinEngine { get; private set; }

    /// <summary>Application time at the start of the last tick, for view interpolation.</summary>
    public float AppTimeAtTick { get; private set; }

    public DateTime ServerTimeAtTick { get; private set; }

    public WorldOwners Owners { get; private set; }
    public WorldDeterminism Determinism { get; private set; }
    public WorldEntities Entities { get; private set; }
    public EffectsFactory EffectsCaster { get; private set; }
    public AbilityCaster AbilitiesCaster { get; private set; }
    public WorldDisplayBridge DisplayBridge { get; private set; }
    public GlobalBuildingEffects GlobalBuildingEffectsList { get; private set; }
    public WorldTriggers Triggers { get; private set; }
    public WorldInputs Inputs { get; private set; }
    public EntityFactory Factory { get; private set; }
    public WorldSession WorldSession { get; private set; }

    public BattleWorldSetup BattleSetup
    {
        get { return Setup as BattleWorldSetup; }
    }

    public EntityOwner DefensiveOwner
    {
        get { return Owners.DefensiveOwner; }
    }

    public WorldAttackerState AttackerState
    {
        get { return FindComponent<WorldAttackerState>(); }
    }

    public BattleDirector BattleDirector
    {
        get { return FindComponent<BattleDirector>(); }
    }

    public WorldEditor Editor
    {
        get { return FindComponent<WorldEditor>(); }
    }

    public InputProvider InputProvider
    {
        get { return FindComponent<InputProvider>(); }
    }

    /// <summary>Adds a world component; one added after creation is told the entities are in at once.</summary>
    public T Add<T>(T component) where T : TileWorldComponent
    {
        AddWithoutHelpers(component);
        if (Initialised)
        {
            component.InitialEntitiesPopulated();
        }
        return component;
    }

    /// <summary>Adds a component without the late InitialEntitiesPopulated call.</summary>
    public void AddWithoutHelpers(TileWorldComponent component)
    {
        components.Add(component);
        // The cache also stores null results, so it must be cleared. Otherwise a type looked up
        // before this component was added would keep resolving to null or to an older match.
        componentCache.Clear();
        component.SetWorld(this);
    }

    public void Add(TileEntity entity)
    {
        Entities.Add(entity);
    }

    public void Remove(TileWorldComponent component)
    {
        if (components.Remove(component))
        {
            // The cache is only cleared, and OnRemoved only called, when the component was
            // actually in the list.
            componentCache.Clear();
            component.OnRemoved();
        }
    }

    /// <summary>The latest added component of type T (or implementing T), or null.</summary>
    public T FindComponent<T>() where T : class
    {
        TileWorldComponent found;
        if (!componentCache.TryGetValue(typeof(T), out found))
        {
            // The search runs from the end, so the most recently added match wins when several
            // components fit T.
            for (int i = components.Count - 1; i >= 0; i--)
            {
                if (components[i] is T)
                {
                    found = components[i];
                    break;
                }
            }
            // A miss is cached as null too, so repeated lookups of an absent type skip the scan
            // until the next Add or Remove.
            componentCache[typeof(T)] = found;
        }
        return found as T;
    }

    public void ForEachComponent<T>(Action<T> action) where T : class
    {
        for (int i = 0; i < components.Count; i++)
        {
            T c = components[i] as T;
            if (c != null)
            {
                action(c);
            }
        }
    }

    /// <summary>Runs one simulation step of deltaTime seconds unless paused.</summary>
    public void Tick(float deltaTime)
    {
        // A paused world changes nothing here: the times, TickDeltaTime and TickNumber all keep
        // their last values.
        if (Paused)
        {
            return;
        }
        TickDeltaTime = deltaTime;
        AppTimeAtTick = Time.time;
        // Without ServerTime, the server time moves on by the step alone. At 15 ticks per second,
        // each tick adds 1/15 s to the previous value.
        ServerTimeAtTick = ServerTime.Instance != null ? ServerTime.Instance.GetCurrentTime() : ServerTimeAtTick.AddSeconds(deltaTime);
        WithinEngine = true;
        try
        {
            for (int i = 0; i < components.Count; i++)
            {
                // Components read TickDeltaTime and the tick times set above while they run.
                components[i].Tick(deltaTime);
            }
        }
        finally
        {
            WithinEngine = false;
        }
        // TickNumber is incremented only after every component has run. Components therefore see
        // the number of the current tick, which starts at 0.
        TickNumber++;
    }

    /// <summary>
    /// After the player was attacked, the home buildings show as damaged and repair themselves.
    /// </summary>
    public void NotifyBuildingsOfLastAttack(BattleReplayTO replay)
    {
        // A missing replay, or one with no recorded inputs, leaves the buildings as they are.
        if (replay == null || replay.inputs == null || replay.inputs.Length == 0)
        {
            return;
        }
        Entities.ForEachTargetableBuilding(building =>
        {
            building.StartRepairing();
            // Returning true keeps the walk going, so every targetable building starts repairing.
            return true;
        });
    }
}
