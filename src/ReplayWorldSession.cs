using System.Collections;

/// <summary>
/// Session of a replay: no intro, the battle starts at once and plays the recorded inputs.
/// </summary>
public class ReplayWorldSession : WorldSession
{
    public override IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        yield return worldView.InitBattle();
        World.DisplayBridge.SetHud(com.torvinex.wolf.config.HudType.Battle, true, false);
    }
}
