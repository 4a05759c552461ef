/*
 * Visit world session: it shows the visit HUD after loading and does not record logs. At session
 * end it runs the setup's ExitOverride when one is set, instead of going home.
 */
using System.Collections;
using UnityEngine;

public class VisitWorldSession : WorldSession
{
    public VisitWorldSession()
    {
        CanRecordLogs = false;
    }

    public VisitWorldSetup TypedSetup { get { return (VisitWorldSetup)World.Setup; } }
    public override IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        worldView.HudUi = VisitHud.Show();
        yield break;
    }

    public override void OnEndOfSession()
    {
        if (TypedSetup.ExitOverride != null)
            TypedSetup.ExitOverride();
        else
            base.OnEndOfSession();
    }
}
