// Stand-in for the device's notification service (local reminders and push permission), which shows
// notifications while the game is closed: plain replacement that keeps the notifications scheduled on
// it, shows none, and has no player to answer a permission prompt, so permission is never granted.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
    /// <summary>One notification waiting on the device.</summary>
    public class Notification
    {
        public int Id;
        public string Title;
        public string Message;
        public string Ticker;
        public DateTime FireTime;
    }

    private static readonly List<Notification> scheduled = new List<Notification>();
    private static int nextId = 1;

    /// <summary>The notifications waiting, soonest first.</summary>
    public static IList<Notification> Scheduled => scheduled.AsReadOnly();

    /// <summary>True once the game has asked the player for permission to notify.</summary>
    public static bool PermissionRequested { get; private set; }

    /// <summary>No player answers the prompt here, so it stays false.</summary>
    public static bool PermissionGranted => false;

    /// <summary>Keeps the notification until it is cancelled; gives its id.</summary>
    public static int Schedule(string title, string message, string ticker, DateTime fireTime)
    {
        var notification = new Notification { Id = nextId++, Title = title, Message = message, Ticker = ticker, FireTime = fireTime };
        scheduled.Add(notification);
        scheduled.Sort((a, b) => a.FireTime.CompareTo(b.FireTime));
        return notification.Id;
    }

    public static void Cancel(int id)
    {
        scheduled.RemoveAll(n => n.Id == id);
    }

    public static void CancelAll()
    {
        scheduled.Clear();
    }

    /// <summary>Shows the device's permission prompt, which no one answers here.</summary>
    public static void RequestPermission()
    {
        PermissionRequested = true;
    }
}
