// Stand-in for the Swrve analytics SDK (SwrveSDK, Swrve.SwrveConfig): plain replacement that queues
// the events in memory and sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Swrve
{
    public class SwrveConfig
    {
        public string AppVersion;
        public string UserId;
        public bool AutoDownloadCampaignsAndResources = true;
        public bool PushNotificationEnabled;
        public bool TalkEnabled = true;
    }
}

public static class SwrveLog
{
    public static bool Verbose = true;
}

public class SwrveSDK
{
    public bool Initialised { get; private set; }
    public int AppId { get; private set; }
    public string UserId { get; private set; }
    public Swrve.SwrveConfig Config { get; private set; }
    public bool Paused { get; private set; }
    public string RegistrationId { get; private set; }
    public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();

    /// <summary>Events queued since the last SendQueuedEvents, as "kind name payload" lines.</summary>
    public List<string> QueuedEvents { get; } = new List<string>();

    public void Init(MonoBehaviour container, int appId, string apiKey, Swrve.SwrveConfig config)
    {
        AppId = appId;
        Config = config ?? new Swrve.SwrveConfig();
        UserId = Config.UserId;
        Initialised = true;
        QueuedEvents.Add("session_start");
    }

    public void UpdateUserId(string userId) { UserId = userId; }
    public void OnSwrvePause() { Paused = true; }
    public void OnSwrveResume() { Paused = false; }
    public void OnSwrveDestroy() { Initialised = false; }
    public void RegistrationIdReceived(string registrationId) { RegistrationId = registrationId; }

    /// <summary>Nothing is sent: the queue is just emptied.</summary>
    public void SendQueuedEvents() { QueuedEvents.Clear(); }

    public void NamedEvent(string name, Dictionary<string, string> payload = null)
    {
        QueuedEvents.Add("event " + name + " " + (payload == null ? "" : JsonFx.Json.JsonWriter.Serialize(payload)));
    }

    public void Purchase(string item, string currency, int cost, int quantity)
    {
        QueuedEvents.Add("purchase " + item + " " + currency + " " + cost + " x" + quantity);
    }

    public void Iap(int quantity, string productId, double productPrice, string currency)
    {
        QueuedEvents.Add("iap " + productId + " " + productPrice + " " + currency + " x" + quantity);
    }

    public void UserUpdate(Dictionary<string, string> attributes)
    {
        // Attributes are only stored in UserProperties and add no line to QueuedEvents; the Swrve
        // SDK queues a user update as an event to send.
        foreach (var kv in attributes)
        {
            UserProperties[kv.Key] = kv.Value;
        }
    }
}
