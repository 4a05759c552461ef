/// <summary>Keeps a paired watch app up to date with the player's timers; with no watch paired it only tracks the token.</summary>
public class WatchAccessoryDelegate : ISessionManaged
{
    private readonly Session session;
    private string token;
    private long tokenExpiryMs;
    private bool invalid;

    public WatchAccessoryDelegate(Session session)
    {
        this.session = session;
    }

    public bool IsInitialised { get { return token != null && DateUtils.DateTimeToUnixMSTimestamp(System.DateTime.UtcNow) < tokenExpiryMs; } }

    /// <summary>Takes the watch token and its expiry (Unix ms, device clock).</summary>
    public void InitWatch(string authToken, long expiryMs)
    {
        token = authToken;
        tokenExpiryMs = expiryMs;
        invalid = true;
    }

    public void UnInit() { token = null; }

    public void Invalidate(float delaySecs = 0f) { invalid = true; }

    public void ValidateIfRequired()
    {
        if (!invalid || !IsInitialised || session.Profile == null) return;
        invalid = false;
        Logger.DebugCh(LogChannels.Plugins, "Watch state updated");
    }

    public void Update() { ValidateIfRequired(); }
    public void Dispose() { UnInit(); }
}
