using System.Collections;

/// <summary>
/// Session of the home village: shows the village HUD and lets the player edit the village.
/// </summary>
public class CanvasWorldSession : WorldSession
{
    public override IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        if (worldView.GetComponent<WorldEditorUI>() == null)
        {
            worldView.gameObject.AddComponent<WorldEditorUI>();
        }
        worldView.HudUi = CanvasHud.Show();
        Sound.SwitchMusic(Sound.Music.Home);
        yield break;
    }
}
