using System;
using com.torvinex.wolf.config;

/// <summary>Local notifications reminding the player of finished timers; Invalidate marks them for rescheduling on the next update.</summary>
public class LocalReminders : ISessionManaged
{
    private readonly Session session;
    private bool invalid = true;

    public LocalReminders(Session session)
    {
        this.session = session;
    }

    public void Invalidate() { invalid = true; }

    /// <summary>Reschedules now if marked invalid.</summary>
    public void Validate()
    {
        if (!invalid) return;
        invalid = false;
        Schedule(session.Profile);
    }

    /// <summary>
    /// Replaces what the device holds with the config's notifications whose requirement the player
    /// meets: each at its set time, else its minutes from now, and none sooner than its minimum.
    /// </summary>
    public void Schedule(UserProfile profile)
    {
        if (profile == null) return;
        LocalNotifications.CancelAll();
        Scheduled.Clear();
        DateTime now = DateTime.Now;
        foreach (NotificationTemplate template in Config.Shared.notifications)
        {
            if (template.requirement != null && !Requirements.Eval(template.requirement)) continue;
            DateTime time = template.scheduleTime > 0 ? template.scheduleTime.ToDateTimeMs().ToLocalTime() : now.AddMinutes(template.scheduleMinutes);
            if (time < now.AddMinutes(template.minMinutesInFuture)) continue;
            Schedule(new LocalReminderData
            {
                title = Lang.Tran(template.title),
                subtitle = Lang.Tran(template.subtitle),
                tickerText = Lang.Tran(template.tickerText),
                bigTitle = Lang.Tran(template.bigTitle),
                iosText = Lang.Tran(template.iosText),
                time = time
            });
        }
        Logger.DebugCh(LogChannels.Notification, "Reminders scheduled for", profile.Name, Scheduled.Count);
    }

    /// <summary>Reminders scheduled on the device, soonest first.</summary>
    public readonly System.Collections.Generic.List<LocalReminderData> Scheduled = new System.Collections.Generic.List<LocalReminderData>();

    public void Schedule(LocalReminderData data)
    {
        if (data == null) return;
        Scheduled.Add(data);
        Scheduled.Sort((a, b) => a.time.CompareTo(b.time));
        LocalNotifications.Schedule(data.title, data.subtitle, data.tickerText, data.time);
        Logger.InfoCh(LogChannels.Notification, "Reminder scheduled", data.title, data.time);
    }

    public void Update() { Validate(); }
    public void Dispose() { }
}
