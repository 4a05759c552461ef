/*
 * Runs one game session as a Unity singleton component that owns the network connection, the
 * player profile and a set of subsystems built once in Init. The Instance getter creates and
 * initialises the object lazily. Init builds the managedItems array, which Update ticks every
 * frame and Dispose tears down. Play begins through StartPlayingOnline or StartPlayingMocked,
 * whose coroutines load or create the profile. Stop ends the session for good: after it, Update,
 * Resume and coroutine starts do nothing, and Destroy or OnDestroy clear the singleton so the next
 * Instance access builds a fresh session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using comms;
using UnityEngine;

public class Session : MonoBehaviour
{
    /// <summary>
    /// Destroy and Dispose clear this only when it points at the object being torn down, so
    /// destroying a stale Session leaves a newer singleton alone.
    /// </summary>
    private static Session _instance;
    /// <summary>
    /// Stays null until Init runs, which is why Update and Dispose check it. Items are ticked and
    /// disposed in array order.
    /// </summary>
    private ISessionManaged[] managedItems;

    public readonly NotificationsManager Notifications = new NotificationsManager();
    public readonly ChatsManager Chat = new ChatsManager();

    public readonly Alliances Alliances = new Alliances();

    public EventScores EventScores;
    public List<com.torvinex.rpc.userservice.LoginConflict> ProfileConflicts;

    private UserProfile _profile;

    /// <summary>
    /// Static, so the count outlives any one Session. It goes up once per StartPlayingOnline call
    /// that gets past the existing-profile check.
    /// </summary>
    public static int LoginAttempts { get; private set; }
    public readonly SessionCallbackQueues Queues = new SessionCallbackQueues();
    public readonly SessionClientContext Context = new SessionClientContext();

    public SceneTransitions Scenes { get; private set; }
    
    public event Action Stopped;
    public static Session Instance
    {
        get 
        {
            // A new session is only created while the application is playing; outside play mode a
            // missing instance stays null. Init returns at once if it already ran, so calling it
            // here is harmless.
            if (_instance == null && Application.isPlaying)
            {
                _instance = AppUtils.GetOrCreateStaticGameObject<Session>("Session");
                _instance.Init();
                Logger.Info("Session.Instance resetting singleton ", _instance.GetHashCode().ToString("X"));
            }

            return _instance;
        }
    }

    /// <summary>
    /// Nothing shown resets this, so once InitHeadless runs, HasInstance and everything built on it
    /// report false.
    /// </summary>
    public static bool IsHeadless { get; private set; }
    public static void InitHeadless()
    {
        IsHeadless = true;
    }

    /// <summary>
    /// Unlike Instance, this never creates a session, and an object whose Init has not finished
    /// does not count.
    /// </summary>
    public static bool HasInstance
    {
        get
        {
            return !IsHeadless && _instance != null && _instance._inited;
        }   
    }

    public static bool Exists
    {
        get
        {
            if (!HasInstance)
            {
                return false;
            }

            if (_instance.IsStopped)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// True only for a live, unstopped session whose profile has a World, the same condition
    /// SessionClientContext checks before evaluating actions.
    /// </summary>
    public static bool HasProfile
    {
        get
        {
            if (!Exists)
            {
                return false;
            }

            if (_instance.Profile == null)
            {
                return false;
            }

            if (_instance.Profile.World == null)
            {
                return false;
            }

            return true;
        }
    }

    public ActionsRunner Actions { get; private set; }
    public HighlightsManager Highlights { get; private set; }

    public PromptsManager Prompts { get; private set; }

    public LocalReminders Reminders { get; private set; }

    public VideoAds VideoAds { get; private set; }
    public SlashCommands SlashCmds { get; private set; }

    public AppDeepLinking DeepLinking { get; private set; }

    public WatchAccessoryDelegate WatchAccessory { get; private set; }
    

    /// <summary>
    /// This and the three accessors below return null rather than throwing while no profile is
    /// loaded.
    /// </summary>
    public Alliance MyAlliance
    {
        get { return Profile != null ? Profile.Alliance : null; }
    }

    public UserContests Contests
    {
        get { return Profile != null ? Profile.Contests : null; }
    }

    public UserQuests Quests
    {
        get { return Profile != null ? Profile.Quests : null; }
    }

    public PlayerStats Stats
    {
        get
        {
            return Profile != null ? Profile.Stats : null;
        }
    }

    public bool IsStopped { get; private set; }

    public UserProfile Profile
    {
        get { return _profile; }
        // Handlers move from the old profile to the new one. Because the old ones are removed
        // first, assigning the same profile again still leaves one subscription per event. Stats
        // and Resources are dereferenced without a check, so any assigned profile must have both.
        set
        {
            if (_profile != null)
            {
                _profile.Stats.PreStatChange -= HandleProfilePreStatChange;
                _profile.Resources.Changed -= HandleProfileResourcesChanged;
            }

            _profile = value;

            if (value != null)
            {
                _profile.Stats.PreStatChange += HandleProfilePreStatChange;
                _profile.Resources.Changed += HandleProfileResourcesChanged;
            }
        }
    }

    public WolfNetwork Network { get; private set; }

    /// <summary>
    /// Context.SetSession has to run before managedItems is built, because Context's reevaluation
    /// returns false while its session is null. Scenes is attached as a component on this
    /// GameObject rather than created with new.
    /// </summary>
    void Init()
    {
        if (_inited)
        {
            return;
        }

        Network = new WolfNetwork();
        Scenes = gameObject.AddComponent<SceneTransitions>();
        Highlights = new HighlightsManager();
        Prompts = new PromptsManager();
        Actions = new ActionsRunner();
        Reminders = new LocalReminders(this);
        WatchAccessory = new WatchAccessoryDelegate(this);
        VideoAds = new VideoAds(this);

        SlashCmds = new SlashCommands();
        DeepLinking = new AppDeepLinking();
        
        Context.SetSession(this);
        Context.Evaluated += HandleEvaluated;

        // Only these six objects are ticked and disposed here; Highlights, Actions, SlashCmds and
        // DeepLinking are only constructed.
        managedItems = new ISessionManaged[] { Prompts, Context, Reminders, WatchAccessory, Network, VideoAds };

        _inited = true;
    }

    /// <summary>
    /// The evaluated action array is ignored; the call only tells the primary tile world's
    /// triggers, and only while both a primary world and a current WorldView exist.
    /// </summary>
    void HandleEvaluated(BaseAction[] obj)
    {
        if (TileWorld.Primary != null && WorldView.Current)
        {
            TileWorld.Primary.Triggers.OnContextEvaluated();
        }
    }

    /// <summary>
    /// Creates and loads a non-mocked profile only when none exists, so repeated calls return the
    /// same profile.
    /// </summary>
    public UserProfile InitUserProfile()
    {
        if (Profile == null)
        {
            Profile = new UserProfile();
            Profile.Load(false);
        }
        return Profile;
    }


    /// <summary>
    /// Any resource change, whatever its type or delta, marks the watch accessory for refresh.
    /// </summary>
    void HandleProfileResourcesChanged(ResourceType type, int total, int delta)
    {
        if (WatchAccessory != null)
        {
            WatchAccessory.Invalidate();
        }
    }

    void HandleProfilePreStatChange()
    {
        if (Quests != null)
        {
            Quests.PreStateChange();
        }
    }

    /// <summary>
    /// One shared object is reused. Each access resets Target to null and copies in the current
    /// client context, so any Target a caller set earlier is gone at the next access.
    /// </summary>
    public RequirementContext RequirementContext
    {
        get
        {
            if (_reqContext == null)
            {
                _reqContext = new RequirementContext(Profile, null);
            }

            _reqContext.Target = null;
            _reqContext.ClientContext = Context.Context;

            return _reqContext;
        }
    }

    RequirementContext _reqContext;
    bool _inited;

    /// <summary>
    /// Quests are updated before the managed items, and nothing runs once the session is stopped.
    /// </summary>
    void Update()
    {
        if (IsStopped)
        {
            return;
        }

        if (Quests != null)
        {
            Quests.Update();
        }

        if (managedItems != null)
        {
            foreach (var item in managedItems)
            {
                item.Update();
            }
        }
    }

    void FixedUpdate()
    {
        HarvestStonesCommand.TryCreateAndEnqueue();
    }

    /// <summary>
    /// A second login while a profile exists logs an error, restarts the app and returns null.
    /// Otherwise the login coroutine runs through this class's own StartCoroutine, which also
    /// returns null after Stop.
    /// </summary>
    public Coroutine StartPlayingOnline(string environment, int overrideTutorialGroup = 0, bool isFirstAppLoad = false)
    {
        if (Profile != null)
        {
            Logger.Error(Log.PlayerNotLoggedIn, "Session was already logged in.");
            App.Instance.Restart();
            return null;
        }

        LoginAttempts++;

        var sequence = new LoginSequence();
        sequence.OverrideTutorialGroup = overrideTutorialGroup;
        sequence.IsFirstAppLoad = isFirstAppLoad;

        return StartCoroutine(sequence.LoginTask(this, environment));
    }

    public Coroutine StartPlayingMocked()
    {
        if (Profile != null)
        {
            Logger.Error(Log.PlayerNotLoggedIn, "Session was already logged in.");
            App.Instance.Restart();
            return null;
        }

        return StartCoroutine(StartPlayingMocked_Coroutine());
    }

    /// <summary>
    /// MockedComms is set first, and TrySave then also saves the profile locally. The transition
    /// lock is held until the bundle login sequence finishes and the home or last-attack scene is
    /// requested. The shield expiry is set to one minute after the current server time.
    /// </summary>
    IEnumerator StartPlayingMocked_Coroutine()
    {
        Logger.InfoCh("config", "StartPlayingOffline environment ", EnvironmentPrefs.environment);

        DeviceSettings.MockedComms = true;


        Transition.Lock transition = Transition.Show(TransitionType.Wolf);

        Profile = new UserProfile();
        Profile.Load(true);
        Profile.Records.ShieldExpiryTime = ServerTime.Instance.GetCurrentTime().AddMinutes(1);
        EventScores = new EventScores();

        RootUI.Instance.PreloadFonts();
        WolfDevice.UpdateUsingConfig();

        yield return ResourceLoader.Instance.Bundles.StartLoginLoadSequence();

        Reminders.Invalidate();
        Scenes.GoToHomeOrLastAttack();
        transition.Release();
    }

    public bool ShouldRestartOnAppResume()
    {
        // battle expires while the user was away. Need to restart the app lest it soft lock! (Happened in production, as result of app pausing)
        if (Scenes.AtBattle() && TileWorld.Primary.BattleSetup is BattleWorldSetup && ServerTime.Instance.GetCurrentTime() >= ((BattleWorldSetup)TileWorld.Primary.BattleSetup).ExpiryTime)
        {
            Logger.DebugCh("UI", "Restarting app due to battle being expired on resume: " + ServerTime.Instance.GetCurrentTime() + " VS " + ((BattleWorldSetup)TileWorld.Primary.BattleSetup).ExpiryTime);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Saves before pausing the network, and unlike Resume it still runs on a stopped session.
    /// </summary>
    public void Pause()
    {
        TrySave();

        if (Network != null)
        {
            Network.Pause();
        }
    }

    public void Resume()
    {
        if (IsStopped)
        {
            return;
        }

        if (Network != null)
        {
            Network.Resume();
        }
    }

    /// <summary>
    /// Hides MonoBehaviour.StartCoroutine for calls made inside Session, so no coroutine starts
    /// after Stop and callers get null instead.
    /// </summary>
    Coroutine StartCoroutine(IEnumerator routine)
    {
        if (IsStopped)
        {
            return null;
        }

        return base.StartCoroutine(routine);
    }

    /// <summary>
    /// Networking stops before the save, and coroutines stop before IsStopped is set, so Stopped
    /// subscribers see a fully halted session. A second call returns at once, so the event fires
    /// only once.
    /// </summary>
    public void Stop()
    {
        if (IsStopped)
        {
            return;
        }

        if (Network != null)
        {
            Network.StopForDestroy();
        }

        TrySave();
        StopAllCoroutines();
        Scenes.StopForDestroy();
        IsStopped = true;

        if (Stopped != null)
        {
            Stopped();
        }
    }

    /// <summary>
    /// The profile is written locally only in the editor or with mocked comms. Reminder and watch
    /// validation run whenever a profile exists.
    /// </summary>
    void TrySave()
    {
        if (Profile == null)
        {
            return;
        }

        if (Application.isEditor || DeviceSettings.MockedComms)
        {
            Profile.Save();
        }

        Reminders.Validate();

        WatchAccessory.ValidateIfRequired();
    }

    /// <summary>
    /// Clearing the singleton here, before destruction, means a later Instance access builds a new
    /// session instead of returning this stopped one.
    /// </summary>
    public void Destroy()
    {
        Stop();
        if (this == _instance)
        {
            _instance = null;
        }
        AppUtils.Destroy(this);
    }

    void OnDestroy()
    {
        Dispose();
    }

    /// <summary>
    /// Runs from OnDestroy too, so managed items are disposed however the component is destroyed.
    /// </summary>
    void Dispose()
    {
        if (this == _instance)
        {
            _instance = null;
        }

        if (managedItems != null)
        {
            foreach (var item in managedItems)
            {
                item.Dispose();
            }
        }
    }
}
