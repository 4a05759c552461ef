using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Main App class. Checks and inits all. Handles if app is paused or quit. 
/// </summary>
public class App : MonoBehaviour
{
	public readonly ErrorIncidents Errors = new ErrorIncidents();
	public string LastLaunchedAppVersion { get; private set; }
	
	private bool initialised = false;
	private static App _instance = null;
	private DateTime pausedTime = new DateTime();

	public static App Instance
	{
		get
		{
			EnsureInit();
			return _instance;
		}
	}

	public static void EnsureInit()
	{
		if (_instance == null)
		{
			_instance = AppUtils.GetOrCreateStaticGameObject<App>("App");
			_instance.Init();
		}
	}

	/// <summary>
	/// App Init function. Sets constant values, and inits all system.
	/// </summary>
	protected void Init()
	{
		if (initialised)
		{
			return;
		}

		initialised = true;

		// The previous version must be read before it is overwritten below, otherwise
		// DidAppVersionChange would always see the current version and report no change.
		LastLaunchedAppVersion = DeviceSettings.LastLaunchedAppVersion;

		DeviceSettings.LastLaunchedAppVersion = "1.29.0.2082";

		// init logging all components we'll be using
		WolfLogging.Init();

		// Runs before the first MarkAppScreen call, because it reads the marker that the previous
		// run left behind.
		AppCrashDetection.InitAndDetect();

		// On the first install LastLaunchedAppVersion is also different, so the cache is cleared
		// then as well.
		if(!UnityEngine.Application.isEditor && DidAppVersionChange())
		{
			//We clean the entire image cache when the app version changes, this is in case a new image pack is loaded.
			ImageCacheManager.ClearCache();
		}

		LoadTimeTracker.AnalyticsDelegate = (name, timeTaken) =>
		{
			Analytics.TrackEvent("performance.track." + name, "prf_timing", timeTaken.ToString());
		};
		
		SALang.Translator = Config.LangHandle;
		WolfDevice.UpdateDeviceDetails();

		AppUtils.GetOrCreateStaticGameObject<FpsRecorder>("FpsRecorder");
		Logger.Info("App Initialised...", this, "Version", "1.29.0.2082");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Only valid after Init has run, because before that the stored version has not been read into
	/// LastLaunchedAppVersion.
	/// </summary>
	public bool DidAppVersionChange()
	{
		return (LastLaunchedAppVersion != "1.29.0.2082");
	}

	public void Restart()
	{
		Logger.Info("App Restart");

		// Disable any touch controls that are being used, so users
		// don't click on things that haven't been set up yet.
		RootUI.Instance.TouchControlsEnabled = false;
		
		// The session is stopped before the tweens are killed and the UI is removed. The second
		// Stop below catches a session that is still present once that teardown is done.
		if (Session.HasInstance)
		{
			Session.Instance.Stop();
		}

		// Kill HOTween tweens before we unload level, since any outstanding
		// tweens will likely modify Unity objects that are about to be destroyed.
		HOTween.Kill();

		if (Application.isLoadingLevel)
		{
			Debug.LogWarning("App is in the middle of loading a level at restart time.");
		}

		RootUI.RemoveElements();
		Sound.StopMusic();
		
		if(Session.HasInstance)
		{
			Session.Instance.Stop();	
		}
		
		Application.LoadLevel("Main");
	}

	public void ProcessStartParams()
	{
		var xParams = PluginListener.Instance.SyncStartParams();
		foreach (var xKey in xParams.Keys)
		{
			Logger.InfoCh("plugins", "start param", xKey, xParams[xKey]);
		}
		if (xParams.ContainsKey("reminderAnalytic"))
		{
			string xReminderAnalytic = xParams["reminderAnalytic"];
			Analytics.TrackEvent("game_open_from_local_notif", "local_notif_id", xReminderAnalytic);
		}
		xParams.Clear();
	}

	/// <summary>
	/// Called If Game is Paused
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// app is going into background
			pausedTime = DateTime.UtcNow;

			if (Session.HasInstance)
			{
				Session.Instance.Pause();
			}

			AppCrashDetection.MarkAppPaused();
		}
		else
		{
			// app is going into foreground
			AppCrashDetection.MarkAppResumed();
			
			if (Session.HasInstance)
			{
				var utcNow = DateTime.UtcNow;
				var gameConfig = Config.Shared;
				// The restart threshold never drops below 10 seconds, even when the config is
				// missing or sets a smaller value. With resumeRestartAfterSecs = 300, a 301 second
				// pause restarts the app and a 299 second pause resumes it.
				var restartAfterSeconds = Math.Max(10, (gameConfig != null && gameConfig.globals != null) ? gameConfig.globals.resumeRestartAfterSecs : 0);
				// A clock that has gone backwards, where now is earlier than the pause time, also
				// forces a restart.
				if (utcNow < pausedTime || utcNow > pausedTime.AddSeconds(restartAfterSeconds))
				{
					Logger.InfoCh("UI", "Restart app due to sleeping for " + (utcNow - pausedTime).TotalSeconds + " seconds.");
					App.Instance.Restart();
				}
				else if (Session.Instance.ShouldRestartOnAppResume())
				{
					Logger.InfoCh("UI", "Restart app due to session's request.");
					App.Instance.Restart();
				}
				else
				{
					Session.Instance.Resume();
					// Start params and deep links are only processed on a plain resume. After a
					// restart, the next startup handles them.
					ProcessStartParams();
					Session.Instance.DeepLinking.Process();
				}
			}
		}
	}

	void OnApplicationQuit()
	{
		if (Session.HasInstance)
		{
			Session.Instance.Stop();
		}
		AppCrashDetection.MarkAppEnded();
	}
}
