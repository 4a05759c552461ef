using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Receives the messages the native platform plugins send to the game (launch parameters, push
/// tokens) and passes requests the other way. Without a native side nothing arrives here.
/// </summary>
public class PluginListener : MonoBehaviour
{
    private static PluginListener instance;
    private readonly Dictionary<string, string> startParams = new Dictionary<string, string>();
    private bool pushRequested;

    public static PluginListener Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AppUtils.GetOrCreateStaticGameObject<PluginListener>("PluginListener");
            }
            return instance;
        }
    }

    /// <summary>Launch parameters received so far; the caller clears them once handled.</summary>
    public Dictionary<string, string> SyncStartParams()
    {
        return startParams;
    }

    /// <summary>Native message: one launch parameter as "key=value".</summary>
    public void OnStartParam(string keyValue)
    {
        if (string.IsNullOrEmpty(keyValue))
        {
            return;
        }
        int split = keyValue.IndexOf('=');
        if (split > 0)
        {
            startParams[keyValue.Substring(0, split)] = keyValue.Substring(split + 1);
        }
    }

    /// <summary>Two-letter country of the device's region settings, upper case.</summary>
    public string GetCountryCode()
    {
        try
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpperInvariant();
        }
        catch (System.ArgumentException)
        {
            return string.Empty;
        }
    }

    /// <summary>Asks the platform for a push token; it comes back through OnPushTokenReceived.</summary>
    public void RegisterForPush()
    {
        if (!pushRequested)
        {
            pushRequested = true;
            Logger.InfoCh("plugins", "Registering for push notifications");
        }
    }

    /// <summary>Native message: the platform's push token for this device.</summary>
    public void OnPushTokenReceived(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return;
        }
        Logger.InfoCh("plugins", "Push token received");
        Analytics.RegisterDeviceToken(token);
        if (Session.Exists)
        {
            comms.RegisterDeviceCommand.CreateAndEnqueue(token);
        }
    }
}
