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

    public void Schedule(UserProfile profile)
    {
        if (profile == null) return;
        Logger.DebugCh(LogChannels.Notification, "Reminders scheduled for", profile.Name);
    }

    /// <summary>Reminders scheduled one by one (e.g. from the debug console), soonest first.</summary>
    public readonly System.Collections.Generic.List<LocalReminderData> Scheduled = new System.Collections.Generic.List<LocalReminderData>();

    public void Schedule(LocalReminderData data)
    {
        if (data == null) return;
        Scheduled.Add(data);
        Scheduled.Sort((a, b) => a.time.CompareTo(b.time));
        Logger.DebugCh(LogChannels.Notification, "Reminder scheduled", data.title, data.time);
    }

    public void Update() { Validate(); }
    public void Dispose() { }
}
