using System;
using System.Collections;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Moves the player between the scene views (home world, battle and visit worlds, the world,
/// campaign and alliance maps): departs the current view, makes the next one and arrives there,
/// under a transition lock. One move runs at a time; a newer request waits for the running one.
/// </summary>
public class SceneTransitions : MonoBehaviour
{
    /// <summary>The view on screen, or null before the first move.</summary>
    public BaseSceneView CurrentView { get; private set; }

    /// <summary>Battle type the world map was last opened for; the map reads it when it loads.</summary>
    public BattleType WorldMapBattleType { get; private set; }

    public bool TravellingOrTransitioning
    {
        get { return travelling || Transition.Transitioning; }
    }

    // Where a battle was started from (a map), so GoToHomeOrLastAttack can go back there.
    private Func<Coroutine> lastAttackOrigin;
    private BaseSceneView lastAttackOriginView;
    private bool travelling;
    private bool stopped;

    public bool AtBattle()
    {
        return WorldView.Current && WorldView.Current.World != null && WorldView.Current.World.BattleSetup != null;
    }

    /// <summary>Goes back to the map the last battle was started from, or home when there is none.</summary>
    public Coroutine GoToHomeOrLastAttack()
    {
        Func<Coroutine> origin = lastAttackOrigin;
        bool originShown = lastAttackOriginView && lastAttackOriginView == CurrentView;
        lastAttackOrigin = null;
        lastAttackOriginView = null;
        if (origin != null && !originShown && !AtHome())
        {
            return origin();
        }
        return GoToHomeWorld(null);
    }

    public Coroutine GoToHomeWorld(Action arrived)
    {
        if (!Session.HasProfile)
        {
            Logger.ErrorCh("scenes", "No home world to go to.");
            return null;
        }
        return GoToWorld(Session.Instance.Profile.World, arrived);
    }

    public Coroutine GoToWorld(WorldSetup setup, Action arrived = null)
    {
        return GoToWorld(new TileWorld(setup), arrived);
    }

    public Coroutine GoToWorld(TileWorld world, Action arrived)
    {
        if (world == null)
        {
            return null;
        }
        if (world.BattleSetup != null && CurrentView is MapView)
        {
            RememberOrigin();
        }
        return Travel(plan => { plan.To.World = world; return LoadWorld(world, plan); }, arrived);
    }

    public Coroutine GoToWorldMap(BattleType battleType)
    {
        WorldMapBattleType = battleType;
        return GoToMap(Config.UIConfig.worldMapPrefab ?? Config.SharedBaked.uiConfig.worldMapPrefab);
    }

    public Coroutine GoToAllianceMap()
    {
        return GoToMap(Config.UIConfig.allianceMapPrefab ?? Config.SharedBaked.uiConfig.allianceMapPrefab);
    }

    public Coroutine GoToCampaignMap(CampaignGroup campaign)
    {
        CampaignMap.CampaignToLoad = campaign;
        return GoToMap(Config.UIConfig.campaignMapPrefab ?? Config.SharedBaked.uiConfig.campaignMapPrefab);
    }

    /// <summary>An action that brings the player back to the scene shown now.</summary>
    public Action GetReturnToCurrentSceneAction()
    {
        Func<Coroutine> back = ReturnToCurrentScene();
        return () => back();
    }

    private Func<Coroutine> ReturnToCurrentScene()
    {
        if (CurrentView is AllianceMap)
        {
            return GoToAllianceMap;
        }
        if (CurrentView is CampaignMap)
        {
            CampaignGroup campaign = CampaignMap.CampaignToLoad;
            return () => GoToCampaignMap(campaign);
        }
        if (CurrentView is MapView)
        {
            BattleType battleType = WorldMapBattleType;
            return () => GoToWorldMap(battleType);
        }
        WorldView worldView = CurrentView as WorldView;
        if (worldView && !AtHome())
        {
            TileWorld world = worldView.World;
            return () => GoToWorld(world, null);
        }
        return () => GoToHomeWorld(null);
    }

    /// <summary>Stops any move under way; used when the session is torn down.</summary>
    public void StopForDestroy()
    {
        stopped = true;
        StopAllCoroutines();
        travelling = false;
        lastAttackOrigin = null;
    }

    private bool AtHome()
    {
        WorldView worldView = CurrentView as WorldView;
        return worldView && Session.HasProfile && worldView.World == Session.Instance.Profile.World;
    }

    private void RememberOrigin()
    {
        lastAttackOrigin = ReturnToCurrentScene();
        lastAttackOriginView = CurrentView;
    }

    private Coroutine GoToMap(UnityAsset prefabAsset)
    {
        if (prefabAsset == null)
        {
            Logger.ErrorCh("scenes", "No map prefab configured.");
            return null;
        }
        return Travel(plan => LoadMap(prefabAsset, plan), null);
    }

    private Coroutine Travel(Func<SceneFlightPlan, IEnumerator> load, Action arrived)
    {
        if (stopped)
        {
            return null;
        }
        return StartCoroutine(TravelTask(load, arrived));
    }

    private IEnumerator TravelTask(Func<SceneFlightPlan, IEnumerator> load, Action arrived)
    {
        while (travelling)
        {
            yield return null;
        }
        travelling = true;
        Transition.Lock transitionLock = Transition.Show(TransitionType.Wolf);
        // The view is left only once the loading screen covers it.
        while (Transition.State == TranstionState.FadingIn)
        {
            yield return null;
        }
        var plan = new SceneFlightPlan();
        plan.From.View = CurrentView;
        plan.From.World = CurrentView is WorldView ? ((WorldView)CurrentView).World : null;

        if (CurrentView)
        {
            yield return StartCoroutine(CurrentView.OnViewDeparture(plan));
            Destroy(CurrentView.gameObject);
            CurrentView = null;
        }
        RootUI.Instance.CloseAllDialogs();

        yield return StartCoroutine(load(plan));
        CurrentView = plan.To.View;
        transitionLock.Release();

        if (CurrentView)
        {
            yield return StartCoroutine(CurrentView.OnViewArrival(plan));
        }
        travelling = false;
        if (arrived != null)
        {
            arrived();
        }
    }

    private IEnumerator LoadWorld(TileWorld world, SceneFlightPlan plan)
    {
        yield return StartCoroutine(WorldView.Load(world, view => plan.To.View = view));
    }

    private IEnumerator LoadMap(UnityAsset prefabAsset, SceneFlightPlan plan)
    {
        var prefab = ResourceLoader.Instance.Load(prefabAsset, true) as GameObject;
        GameObject go = prefab != null ? (GameObject)Instantiate(prefab) : null;
        MapView map = go != null ? go.GetComponentInChildren<MapView>() : null;
        if (map == null)
        {
            Logger.ErrorCh("scenes", "Map prefab has no map view: " + prefabAsset.id);
            if (go != null)
            {
                Destroy(go);
            }
            yield break;
        }
        if (map.HudUi != null)
        {
            // The map names its HUD prefab; it is shown under the UI root, as the home HUD is.
            map.HudUi = RootUI.AddPrefab<BaseHudUi>(map.HudUi);
        }
        plan.To.View = map;
        yield return StartCoroutine(map.OnBeforeMapViewLoaded());
    }
}
