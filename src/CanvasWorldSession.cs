using System.Collections;
using UnityEngine;

/// <summary>
/// Session of the home village: shows the village HUD and lets the player edit the village. It keeps
/// no battle log, so work recorded from outside the engine (a charge) stays silent.
/// </summary>
public class CanvasWorldSession : WorldSession
{
    public CanvasWorldSession()
    {
        CanRecordLogs = false;
    }

    public override IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        if (worldView.GetComponent<WorldEditorUI>() == null)
        {
            AddWorldEditorUI(worldView);
        }
        worldView.HudUi = CanvasHud.Show();
        Sound.SwitchMusic(Sound.Music.Home);
        yield break;
    }

    /// <summary>
    /// Adds the world editor's UI (its buttons) over the view, from its prefab when there is one, so it
    /// is shown, hidden and removed with the view; without a prefab the view carries it bare.
    /// </summary>
    private static WorldEditorUI AddWorldEditorUI(WorldView worldView)
    {
        GameObject prefab = RootUI.LoadUIPrefab<WorldEditorUI>();
        if (prefab != null)
        {
            return worldView.AddOverlayUiPrefab<WorldEditorUI>(prefab);
        }
        return worldView.gameObject.AddComponent<WorldEditorUI>();
    }
}
