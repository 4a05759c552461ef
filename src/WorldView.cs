using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// The scene view of a TileWorld: ticks the world in fixed steps as time passes, makes an
/// EntityView for each entity, shows the HUD the world asks for and maps screen points to tiles.
/// </summary>
public class WorldView : BaseSceneView
{
    public const string TILE_WORLD_PREFAB = "World/TileWorld";
    public const string HOME_CANVAS_PREFAB = "World/HomeCanvas";

    /// <summary>The world view being shown, or null.</summary>
    public static WorldView Current;

    public Transform EntitiesHolder;
    public WorldGridView Grid;
    public DeployabilityGridView DeployabilityGrid;

    /// <summary>Speed of world time against real time (fast forward, slow motion).</summary>
    public float TickRate = 1f;

    private float tickTimeLeft;
    private bool battleInitialised;
    private readonly Dictionary<TileEntity, EntityView> views = new Dictionary<TileEntity, EntityView>();

    public TileWorld World { get; private set; }

    public static UnityEngine.Object LoadTileWorldPrefab()
    {
        return ResourceLoader.Instance.Load(TILE_WORLD_PREFAB, true);
    }

    public static UnityEngine.Object LoadHomeCanvasPrefab()
    {
        return ResourceLoader.Instance.Load(HOME_CANVAS_PREFAB, true);
    }

    /// <summary>
    /// Runs the world session's load hooks around making the view; the view becomes Current and
    /// its world the primary world.
    /// </summary>
    public static IEnumerator Load(TileWorld world, Action<WorldView> loaded)
    {
        yield return world.WorldSession.OnBeforeWorldViewLoaded();
        WorldView view = Create(world);
        yield return world.WorldSession.OnAfterWorldViewLoaded(view);
        if (loaded != null)
        {
            loaded(view);
        }
    }

    /// <summary>Makes the view of a world from the tile world prefab, or a bare one without it.</summary>
    public static WorldView Create(TileWorld world)
    {
        GameObject prefab = LoadTileWorldPrefab() as GameObject;
        GameObject go = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject("TileWorld");
        WorldView view = go.GetComponent<WorldView>() ?? go.AddComponent<WorldView>();
        if (view.Camera == null)
        {
            view.Camera = go.GetComponentInChildren<IsoCamera>();
        }
        if (view.Camera == null)
        {
            GameObject cameraGo = new GameObject("IsoCamera");
            cameraGo.transform.parent = go.transform;
            cameraGo.AddComponent<Camera>();
            view.Camera = cameraGo.AddComponent<IsoCamera>();
        }
        if (view.Grid == null)
        {
            view.Grid = go.GetComponentInChildren<WorldGridView>() ?? go.AddComponent<WorldGridView>();
        }
        if (view.DeployabilityGrid == null)
        {
            view.DeployabilityGrid = go.GetComponentInChildren<DeployabilityGridView>() ?? go.AddComponent<DeployabilityGridView>();
        }
        view.SetWorld(world);
        return view;
    }

    private void SetWorld(TileWorld world)
    {
        World = world;
        Current = this;
        TileWorld.Primary = world;
        if (EntitiesHolder == null)
        {
            EntitiesHolder = new GameObject("Entities").transform;
            EntitiesHolder.parent = transform;
        }
        Camera.SoftPanToPosition(world.Setup.Width * 0.5f, world.Setup.Height * 0.5f, 0f);
        world.Entities.Added += CreateView;
        world.DisplayBridge.HudChanged += HandleHudChanged;
        foreach (TileEntity entity in world.Entities.Entities)
        {
            CreateView(entity);
        }
        if (world.DisplayBridge.Hud != null)
        {
            HandleHudChanged(world.DisplayBridge.Hud);
        }
    }

    private void CreateView(TileEntity entity)
    {
        if (entity.IsRemoved || !entity.ViewRepresentable || views.ContainsKey(entity))
        {
            return;
        }
        GameObject go = new GameObject(entity.ToString());
        go.transform.parent = EntitiesHolder;
        go.transform.position = entity.ViewPosition;
        EntityView view = go.AddComponent<EntityView>();
        view.SetEntity(entity);
        views[entity] = view;
        entity.Removed += e => views.Remove(e);
    }

    public EntityView FindView(TileEntity entity)
    {
        EntityView view;
        return entity != null && views.TryGetValue(entity, out view) ? view : null;
    }

    private void HandleHudChanged(SetHudAction action)
    {
        if (HudUi)
        {
            Destroy(HudUi.gameObject);
            HudUi = null;
        }
        if (action == null)
        {
            return;
        }
        switch (action.type)
        {
            case HudType.Battle:
                HudUi = BattleHud.Show();
                break;
            case HudType.Scout:
                GameObject prefab = Config.WorldConfig.scoutingHud != null ? ResourceLoader.Instance.Load(Config.WorldConfig.scoutingHud, true) as GameObject : null;
                HudUi = prefab != null ? RootUI.AddPrefab<BaseHudUi>(prefab) : null;
                break;
        }
        if (HudUi && action.hidden)
        {
            HudUi.SetVisible(false, false);
        }
    }

    /// <summary>
    /// Brings a battle out of its idle stage into troop selection; safe to call more than once.
    /// The returned routine waits until entity models can be shown.
    /// </summary>
    public IEnumerator InitBattle()
    {
        if (!battleInitialised)
        {
            battleInitialised = true;
            BattleDirector director = World.BattleDirector;
            if (director != null)
            {
                director.Init();
            }
        }
        return WaitForModels();
    }

    private IEnumerator WaitForModels()
    {
        while (EntityModelFactory.Instance && !EntityModelFactory.Instance.IsReady)
        {
            yield return null;
        }
    }

    public void SetTickRateNow(float rate)
    {
        TickRate = rate;
        tickTimeLeft = 0f;
    }

    private void Update()
    {
        if (World == null || World.Paused)
        {
            return;
        }
        tickTimeLeft += Time.deltaTime * TickRate;
        // A few steps at most per frame, so a long frame does not stall the game further.
        for (int steps = 0; tickTimeLeft >= TileWorld.TICK_DELTA_TIME && steps < 5; steps++)
        {
            tickTimeLeft -= TileWorld.TICK_DELTA_TIME;
            World.Tick(TileWorld.TICK_DELTA_TIME);
        }
        tickTimeLeft = Mathf.Min(tickTimeLeft, TileWorld.TICK_DELTA_TIME);
    }

    /// <summary>The ground point under a screen point, in tile coordinates.</summary>
    public Vector3 GetGroundPointFromScreen(Vector3 screenPoint)
    {
        Vector3 p = TileViewUtils.GetGroundPointFromScreen(Camera.theCamera, screenPoint);
        return new Vector3(p.x, p.y, 0f);
    }

    public Vector3 GetGroundPointFromScreenCenter()
    {
        return GetGroundPointFromScreen(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
    }

    public override IEnumerator OnViewArrival(SceneFlightPlan flightPlan)
    {
        yield return World.WorldSession.OnWorldViewArrival(this, flightPlan);
    }

    public override IEnumerator OnViewDeparture(SceneFlightPlan flightPlan)
    {
        yield return World.WorldSession.OnWorldViewDepature(this, flightPlan);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (World != null)
        {
            World.Entities.Added -= CreateView;
            World.DisplayBridge.HudChanged -= HandleHudChanged;
        }
        if (Current == this)
        {
            Current = null;
        }
    }
}
