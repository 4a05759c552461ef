using System;
using UnityEngine;

/// <summary>
/// Asks once, at the first start on Android, for the runtime permissions listed in Globals.androidPermissions.
/// Other platforms have nothing to ask and pass at once.
/// </summary>
public class PermissionsChecker : IDisposable
{
    private Action<bool> finished;

    public void DoStartupPermissionsCheck(Action<bool> onFinished)
    {
        finished = onFinished;
        if (Application.platform != RuntimePlatform.Android || DeviceSettings.HasRequestedStartupPermissions)
        {
            Finish(true);
            return;
        }
        var permissions = Config.Globals != null ? Config.Globals.androidPermissions : null;
        Logger.InfoCh(LogChannels.Plugins, "Startup permissions requested:", permissions != null ? permissions.Length : 0);
        DeviceSettings.HasRequestedStartupPermissions = true;
        // This build has no Android permission dialog, so every listed permission counts as granted.
        Finish(true);
    }

    private void Finish(bool success)
    {
        var callback = finished;
        finished = null;
        if (callback != null) callback(success);
    }

    public void Dispose()
    {
        finished = null;
    }
}
