/*
 * Runs lists of config actions in the order they were queued, through one iterator at a time. Run
 * starts the iterator and drives it up to its first wait; a session coroutine then drives the
 * rest. Apply turns each action into its effect on the world, view, UI, profile or server
 * commands. Overlays created by UI-prefab and prompt actions are kept by id, so later actions can
 * replace or remove them. FindUi locates named UI objects for activation.
 */
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.newsconfig;
using UnityEngine;

/// <summary>
/// Runs config actions for the session, one list after another: each action is applied to the game
/// part it names (UI, HUD, camera, world, switches...); wait actions hold back the rest of the list.
/// </summary>
public class ActionsRunner
{
    /// <summary>
    /// A list queued while another is running is picked up by the same loop once the current list
    /// is done.
    /// </summary>
    private readonly Queue<BaseAction[]> pending = new Queue<BaseAction[]>();
    /// <summary>
    /// Prompt overlays are kept under "prompt:" plus their prefab id; all other overlays are kept
    /// under the action's id.
    /// </summary>
    private readonly Dictionary<string, GameObject> addedPrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// True while a RunPending iterator is alive; it keeps a second iterator from starting.
    /// </summary>
    private bool running;

    public void Run(BaseAction[] actions)
    {
        if (actions == null || actions.Length == 0) return;
        pending.Enqueue(actions);
        // The running loop will dequeue this list after the lists ahead of it.
        if (running) return;
        running = true;
        // Creating the iterator runs nothing; the first MoveNext applies actions until the first
        // wait or the end. If the list ends, the finally block has already cleared running.
        IEnumerator task = RunPending();
        // Runs at once up to the first wait; the rest continues as a session coroutine.
        if (task.MoveNext() && Session.HasInstance)
            Session.Instance.StartCoroutine(Continue(task));
        else if (!Session.HasInstance)
            running = false;
    }

    /// <summary>
    /// Run has already advanced the task once, so its current wait is yielded first; advancing
    /// again straight away would skip that wait.
    /// </summary>
    IEnumerator Continue(IEnumerator task)
    {
        yield return task.Current;
        while (task.MoveNext()) yield return task.Current;
    }

    IEnumerator RunPending()
    {
        // running is cleared both when the queue is drained and when an action throws.
        try
        {
            while (pending.Count > 0)
            {
                var list = pending.Dequeue();
                for (int i = 0; i < list.Length; i++)
                {
                    var action = list[i];
                    // Null entries in a list are skipped.
                    if (action == null) continue;
                    Logger.InfoCh(LogChannels.Actions, "Run action", action.GetType().Name);
                    var wait = action as WaitAction;
                    if (wait != null)
                    {
                        // WaitForSeconds follows Unity's scaled time, while WaitForSecondsRealtime
                        // ignores timeScale. A wait of zero or less yields nothing.
                        if (wait.seconds > 0) yield return wait.worldBound ? (object)new WaitForSeconds(wait.seconds) : new WaitForSecondsRealtime(wait.seconds);
                        continue;
                    }
                    // All other actions are applied at once, in list order.
                    Apply(action);
                }
            }
        }
        finally
        {
            running = false;
        }
    }

    /// <summary>
    /// Dispatches on the action's type. The world and view may be missing, so each branch checks
    /// what it uses; unknown types are only logged.
    /// </summary>
    void Apply(BaseAction action)
    {
        var world = TileWorld.Primary;
        var view = WorldView.Current;
        if (action is ActivateUiAction)
        {
            var a = (ActivateUiAction)action;
            var target = FindUi(a.uiKey);
            // A missing element is logged, not thrown.
            if (target != null) target.SetActive(a.show);
            else Logger.WarnCh(LogChannels.Actions, "No UI element " + a.uiKey);
        }
        else if (action is AddUiPrefabAction)
        {
            var a = (AddUiPrefabAction)action;
            var prefab = a.prefab != null ? ResourceLoader.Instance.Load(a.prefab, false) : null;
            if (prefab != null && view)
            {
                // Reusing an id destroys the overlay that id held before.
                RemoveUiPrefab(a.id);
                addedPrefabs[a.id] = view.AddOverlayUiPrefab(prefab);
            }
        }
        else if (action is RemoveUiPrefabAction)
        {
            RemoveUiPrefab(((RemoveUiPrefabAction)action).id);
        }
        else if (action is AnalyticAction)
        {
            var a = (AnalyticAction)action;
            var parameters = new Dictionary<string, string>();
            // When keys repeat, the last value is kept.
            if (a.parameters != null) foreach (var p in a.parameters) parameters[p.key] = p.value;
            Analytics.TrackEvent(a.eventName, parameters);
        }
        else if (action is GotoURLAction)
        {
            string url = ((GotoURLAction)action).url.Resolve();
            if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
        }
        else if (action is PanCameraAction)
        {
            var a = (PanCameraAction)action;
            if (view && view.Camera != null) view.Camera.PanToPosition(a.x, a.y, a.seconds);
        }
        else if (action is ShakeCameraAction)
        {
            var a = (ShakeCameraAction)action;
            if (view && view.Camera != null) view.Camera.Shake(a.intensity, a.time);
        }
        else if (action is SetHudAction)
        {
            var a = (SetHudAction)action;
            if (world != null) world.DisplayBridge.SetHud(a.type, a.canExit, a.hidden);
        }
        else if (action is SetSwitchAction)
        {
            var a = (SetSwitchAction)action;
            // The switch is sent to the server only when it is turned on and SetSwitches reports
            // at least one change, so a switch that is already set sends nothing.
            if (a.value && Session.HasProfile && Session.Instance.Profile.Info.SetSwitches(new[] { a.key_id }).Count > 0)
                comms.UpdateSwitchesCommand.CreateAndEnqueue(new[] { a.key_id });
        }
        else if (action is WorldPauseAction)
        {
            if (world != null) world.Paused = ((WorldPauseAction)action).pause;
        }
        else if (action is WorldVariableAction)
        {
            var a = (WorldVariableAction)action;
            if (world != null) world.Triggers.SetVariable(a.key, a.mode, a.value);
        }
        else if (action is ShowNewsFeedStoryAction)
        {
            var story = Config.NewsConfig != null ? Config.NewsConfig.GetStoryById(((ShowNewsFeedStoryAction)action).storyId) : null;
            // A story id that is not found is still passed on, as null.
            if (Session.HasInstance) Session.Instance.StartCoroutine(NewsFeed.ShowAlertTask(story));
        }
        else if (action is ShowReplayAction)
        {
            var a = (ShowReplayAction)action;
            comms.ReplayAttackCommand.StartCoroutine(new BattleReplayId { AttackClide = a.attackerClide, ReplayId = a.replayId, battleType = a.battleType });
        }
        else if (action is PromptAction)
        {
            var a = (PromptAction)action;
            var prefab = a.prefab != null ? ResourceLoader.Instance.Load(a.prefab, false) : null;
            if (prefab != null && view)
            {
                GameObject go = view.AddOverlayUiPrefab(prefab);
                addedPrefabs["prompt:" + a.prefab_id] = go;
                ActionPromptOverlay overlay = go != null ? go.GetComponent<ActionPromptOverlay>() : null;
                if (overlay != null)
                {
                    overlay.Setup(a);
                    if (Session.HasInstance) Session.Instance.Prompts.Add(overlay);
                }
            }
            // The world is paused even if the prompt prefab did not load; destroying a pausing
            // prompt unpauses it.
            if (a.pause && world != null) world.Paused = true;
        }
        else if (action is ChooseAdvisorAction)
        {
            var titan = ((ChooseAdvisorAction)action).titan;
            if (titan != null && Session.HasProfile) comms.ChooseAdviserCommand.CreateAndEnqueue(titan);
        }
        else if (action is RandomNameAction)
        {
            // An auto-generated name: the command refuses it for a player who already has a name.
            if (Session.HasProfile) comms.NamePlayerCommand.CreateAndEnqueue(NameGen.MakeName(), true);
        }
        else
        {
            Logger.InfoCh(LogChannels.Actions, "No client effect for " + action.GetType().Name);
        }
    }

    void RemoveUiPrefab(string id)
    {
        GameObject old;
        // Null or unknown ids do nothing. The entry is removed before the object is destroyed, and
        // the Unity null check skips an object that is already destroyed.
        if (id != null && addedPrefabs.TryGetValue(id, out old))
        {
            addedPrefabs.Remove(id);
            if (old) Object.Destroy(old);
        }
    }

    /// <summary>The UI object named key: under the view's HUD and overlay first, then anywhere under RootUI (inactive ones included).</summary>
    static GameObject FindUi(string key)
    {
        if (string.IsNullOrEmpty(key)) return null;
        var view = WorldView.Current;
        Transform found = null;
        if (view)
        {
            // The HUD is searched before the overlay, so a name found in both resolves to the
            // HUD's object.
            if (view.HudUi) found = FindDeep(view.HudUi.transform, key);
            if (found == null) found = FindDeep(view.OverlayUi.transform, key);
        }
        if (found == null && RootUI.Instance) found = FindDeep(RootUI.Instance.transform, key);
        // When no UI tree holds the name, GameObject.Find is tried; it only finds active objects.
        return found != null ? found.gameObject : GameObject.Find(key);
    }

    /// <summary>
    /// Depth-first search that walks transforms, so inactive children are found too; the first
    /// match in child order wins.
    /// </summary>
    static Transform FindDeep(Transform parent, string name)
    {
        if (parent == null) return null;
        if (parent.name == name) return parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            var found = FindDeep(parent.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }
}
