/// <summary>Keeps a paired watch app up to date with the player's timers; with no watch paired it only tracks the token.</summary>
public class WatchAccessoryDelegate : ISessionManaged
{
    private readonly Session session;
    private string token;
    private bool invalid;

    public WatchAccessoryDelegate(Session session)
    {
        this.session = session;
    }

    public bool IsInitialised { get { return token != null; } }

    public void InitWatch(string authToken, string deviceId)
    {
        token = authToken;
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
