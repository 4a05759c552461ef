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

    public void Update() { Validate(); }
    public void Dispose() { }
}
