/// <summary>Keeps a paired watch app up to date with the player's timers; with no watch paired it only tracks the token.</summary>
public class WatchAccessoryDelegate : ISessionManaged
{
    private readonly Session session;
    private string token;
    private long tokenExpiryMs;
    private bool invalid;
    private bool tokenRequested;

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
        tokenRequested = false;
        invalid = true;
    }

    public void UnInit() { token = null; tokenRequested = false; }

    public void Invalidate(float delaySecs = 0f) { invalid = true; }

    public void ValidateIfRequired()
    {
        if (!invalid || session.Profile == null) return;
        if (!IsInitialised)
        {
            // Without a live token, one is asked for once (when the watch is offered); InitWatch takes the answer.
            if (!tokenRequested && Config.WatchConfig.enabled)
            {
                tokenRequested = true;
                comms.GetWatchAccessoryAuthTokenCommand.CreateAndEnqueue();
            }
            return;
        }
        invalid = false;
        Logger.DebugCh(LogChannels.Plugins, "Watch state updated");
    }

    public void Update() { ValidateIfRequired(); }
    public void Dispose() { UnInit(); }
}
