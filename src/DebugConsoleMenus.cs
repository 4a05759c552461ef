/*
 * Builds the in-game debug console's menu: the constructor calls RegisterMenus, which passes
 * JBConsole.AddMenu a label and a lambda for each action, and the lambda runs when that entry is
 * chosen. The actions flip DeviceSettings flags, log configuration, profile, theme and power data,
 * reset logins and accounts, shift server time, fill memory and force crashes or error logs for
 * testing. Shared state is reached through singletons such as Session.Instance, App.Instance,
 * ResourceLoader.Instance and ServerTime.Instance, so many actions assume a running session with a
 * profile. The actions that set resources or shift time check DeviceSettings.MockedComms first,
 * and several hide the console after acting.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JsonFx.Json;

using comms;
using com.torvinex.rpc;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;
using com.torvinex.wolf.persistence;
using Fabric.Answers;

using UnityEngine;

//-----------------------------------------------------------------------------

public class DebugConsoleMenus
{
	/// <summary>
	/// Registration happens here, so constructing the object is what fills the console with these
	/// entries.
	/// </summary>
	public DebugConsoleMenus()
  {
    this.RegisterMenus();
  }

  //---------------------------------------------------------------------------

  private void RegisterMenus()
  {
    // Logout sets DevLogin and swaps in a fresh LiveConfig before restarting, so the restarted app
    // starts from those values rather than the old live configuration.
    JBConsole.AddMenu("Logout",
          () =>
          {
            DeviceSettings.DevLogin = true;
            Config.LiveHandle.Set(new LiveConfig());

            // The watch accessory is uninitialised only when a profile exists; with no profile the
            // call is skipped.
            if (Session.HasProfile)  Session.Instance.WatchAccessory.UnInit();

            // Restart comes after the state resets above, and the console is hidden last.
            App.Instance.Restart();

            JBConsole.instance.Visible = false;
          });

	// Info logs the environment configs as indented JSON, the environment selection and group,
	// then device system info.
	JBConsole.AddMenu("Info",
	      () =>
	      {
            Logger.Info( "EnvConfigs: " + JsonWriter.Serialize( AppConfig.envConfigs, new JsonWriterSettings() { PrettyPrint = true } ) );
            Logger.InfoCh( LogChannels.Config, "Env Properties. Default env:", "alpha", "Env Pref Env:", EnvironmentPrefs.environment, "Env Group:", AppConfig.Selected().group );
            // Expects the kl-war contest to exist with a stage whose id is inprogress; Array.Find
            // returns null when no stage matches, and the field read would then throw.
            Logger.InfoCh( LogChannels.Config, "kl-war.inprogress.envDurationSeconds", ConfigUtils.Resolve( Array.Find( Config.Shared.GetContestById( "kl-war" ).stages, stage => stage.id == "inprogress" ).envDurationSeconds, 0 ) );
            WolfDevice.PrintSysInfo();
          });
    
    JBConsole.AddMenu("dev/Test Asset Bundles",
          () =>
          {
            Logger.Debug("TEST ASSET BUNDLES");
            // Each configured asset is loaded in turn and reported as loaded or failed, depending
            // only on whether Load returned null.
            foreach (UnityAsset a in Config.Shared.unityAssets)
            {
              Debug.Log( "GOING TO LOAD id:" + a.id + " path:" + a.path + " from bundle " + ConfigUtils.GetBakedBundle(a));
              UnityEngine.Object loaded = ResourceLoader.Instance.Load<UnityEngine.Object>( a );
              if (loaded != null)
              {
                Debug.Log( "    Loaded object " + loaded );
              }
              else
              {
                Debug.Log( "    Failed TO LOAD" );
              }
            }
          });

	JBConsole.AddMenu("dev/Tutorial",
	      () =>
	      {
            // Each dev toggle flips one DeviceSettings flag and logs the value read back
            // afterwards; the flag stays as set until toggled again.
            DeviceSettings.Tutorial = !DeviceSettings.Tutorial;
	        Logger.Debug("Tutorial Enabled = " + DeviceSettings.Tutorial);
	      });

	JBConsole.AddMenu("dev/TileLogger",
		  () =>
		  {
            DeviceSettings.TileLogger = !DeviceSettings.TileLogger;
            // TileLogger.Enabled is copied from the setting after the flip, so the logger and the
            // setting agree.
            TileLogger.Enabled = DeviceSettings.TileLogger;
            Logger.Debug("Tile Logger Enabled = " + DeviceSettings.TileLogger);
		  });

	JBConsole.AddMenu("dev/Debug Shop",
	    () =>
	    {
            DeviceSettings.DebugShop = !DeviceSettings.DebugShop;
            Logger.Debug("Debug Shop = " + DeviceSettings.DebugShop);
	    });

    JBConsole.AddMenu("dev/Skip Reqs",
      () =>
      {
        DeviceSettings.SkipReqs = !DeviceSettings.SkipReqs;
        Logger.Debug("SkipReqs = " + DeviceSettings.SkipReqs);
      });

    JBConsole.AddMenu("dev/Debug Timelines",
      () =>
      {
        DeviceSettings.DebugTimelines = !DeviceSettings.DebugTimelines;
        Logger.Debug("DebugTimelines = " + DeviceSettings.DebugTimelines);
      });

    JBConsole.AddMenu("debug/Toggle Debug HUD",
      () =>
      {
        DeviceSettings.HideDebugHUD = !DeviceSettings.HideDebugHUD;
        Logger.Debug("HideDebugHUD = " + DeviceSettings.HideDebugHUD);
      });

    JBConsole.AddMenu("dev/ClearSwitches",
    () =>
    {
      UserProfile profile = Session.Instance.Profile;
      if (profile != null)
      {
        // Switches are replaced with an empty array rather than null; with no profile nothing
        // changes.
        profile.profileExtraTo.switches = new string[0];
      }
    });

	JBConsole.AddMenu("test/Debug Cam",
		() =>
		{
		// Requires WorldView.Current to be non-null, since its camera is read directly.
		Logger.InfoCh( LogChannels.Config, "pan", WorldView.Current.Camera.GetCurrentPan(), "fov", WorldView.Current.Camera.FieldOfView);
	});
	
    JBConsole.AddMenu("test/ResetAssetBundle",
      () =>
      {
        // Bundle downloads are reset before Unity's cache is cleaned.
        ResourceLoader.Instance.Bundles.ResetDownloads();
        Caching.CleanCache();
      });

	JBConsole.AddMenu("test/Send Massive Chat",
		() =>
		{
		StringBuilder builder = new StringBuilder();
		// Builds a 100,000-character string of dots and sends it as one chat message on the global
		// scope channel.
		for (int index = 0; index < 100000; index++)
		{
		builder.Append(".");
		}
		comms.SendChatCommand.CreateAndEnqueue(builder.ToString(), Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Global, true));			
	});

    // The Play Ad entry is added only if video ads are enabled at registration; a later config
    // change neither adds nor removes it.
    if (ConfigUtils.Resolve(Config.VideoConfig.enabled, false))
    {
        JBConsole.AddMenu("dev/Play Ad",
          () =>
          {
            // The preview ad plays only when brand engagement is ready and a preview ad may be
            // watched; no completion callback is passed.
            if (Session.Instance.VideoAds.IsBrandEngagementReady &&
                Session.Instance.VideoAds.CanWatchAd(VideoAds.SourceTypes.Preview))
              Session.Instance.VideoAds.PlayAd(VideoAds.SourceTypes.Preview, null);
          });
    }

    JBConsole.AddMenu("dev/Make Me Rich",
      () =>
      {
        // Only works with mocked comms: mithril is set when that feature is enabled, and every
        // ResourceType value is set to 1,000,000,000.
        if (DeviceSettings.MockedComms)
        {
          if (ConfigUtils.Resolve(Config.Features.mithril, false))
          {
            Session.Instance.Profile.Info.OwnedMithril = 1000000000;
          }
          foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
          {
            Session.Instance.Profile.Resources.Set(type, 1000000000);
          }
        }
        else
        {
          Logger.Debug("NICE TRY... you can't use it online.");
        }
      });

      JBConsole.AddMenu("dev/Timed Themes Info",
      () =>
      {
        TimedTheme[] timedThemes = TimedThemeUtils.GetAllThemes();
        // A null theme array logs a message and stops; otherwise the count is logged before the
        // per-theme lines.
        if(timedThemes == null)
        {
          Logger.InfoCh( LogChannels.Config, String.Format("Timed Themes null"));
          return;
        }
        else
        {
          Logger.InfoCh( LogChannels.Config, String.Format("{0} Timed Themes", timedThemes.Length.ToString()));
        }

        // Server time is used as now, and isDebug stays false when there is no session or profile,
        // so IsThemeActive is then evaluated as for a normal player.
        ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
        bool isDebug = false;
        if(Session.Instance != null && Session.Instance.Profile != null)
        {
          isDebug = Session.Instance.Profile.IsDebug;
        }

        foreach(TimedTheme theme in timedThemes)
        {
          // Null entries in the theme array are skipped rather than logged.
          if (theme == null) continue;

          Logger.InfoCh( LogChannels.Config, String.Format("Theme '{0}' from {1} to {2}. Status is '{3}'. Within Current Date = {4}. Active = {5}",
            theme.themeType, 
            DateUtils.UnixTimeStampToDateTime((long)theme.startTime), 
            DateUtils.UnixTimeStampToDateTime((long)theme.endTime),
            theme.liveStatus,
            TimedThemeUtils.IsThemeDateValid(theme, now),
            TimedThemeUtils.IsThemeActive(theme, now, isDebug).ToString()));
        }
      });

      JBConsole.AddMenu("dev/PowerLevels",
      () =>
      {
        TileWorld world = Session.Instance.Profile.World;
        Logger.InfoCh( LogChannels.TileWorld, "Defensive Power", PowerLevel.GetDefensivePower(world));
        // Offensive power is logged as squad power plus troop power next to the total, so the
        // parts can be checked against it.
        Logger.InfoCh( LogChannels.TileWorld, "Offensive Power = ", "squad power", PowerLevel.GetSquadPower(world), "+", "troop power", PowerLevel.GetTroopPower(world), "=", PowerLevel.GetOffensivePower(world));
      });

    JBConsole.AddMenu("dev/ResPool",
      () =>
      {
        Logger.Info(ResourceLoader.Instance.Pool.GetDebugReportString());
      });

    JBConsole.AddMenu("dev/Forget Rating",
        () =>
        {
          Session.Instance.Profile.ClearRateGame();
        });

    JBConsole.AddMenu("dev/Forget Push",
        () =>
        {
          Session.Instance.Profile.ClearPushNotification();
        });

    JBConsole.AddMenu("dev/Send FB Event",
      () =>
      {
        Analytics.TrackFBEvent("debug_event");
      });

    JBConsole.AddMenu("localNotifications/Fake",
      () =>
      {
        // Schedules a sample notification five seconds after the current local time, with the same
        // text in every title and body field.
        LocalReminderData data = new LocalReminderData();
        data.bigTitle = "Sample notification";
        data.iosText = "Sample notification";
        data.subtitle = "Sample notification";
        data.tickerText = "Sample notification";
        data.title = "Sample notification";
        data.time = DateTime.Now + new TimeSpan(0, 0, 5);
        Session.Instance.Reminders.Schedule(data);
      });

    JBConsole.AddMenu("dev/Register Push",
      () =>
      {
        PluginListener.Instance.RegisterForPush();
      });

    JBConsole.AddMenu("dev/CountryCode",
      () =>
      {
        Logger.InfoCh( LogChannels.Analytics, "CountryCode", SyncCommand.GetCountryCode2LetterIso3166());
      });
    
    JBConsole.AddMenu("test/Hide UI",
      () =>
      {
        RootUI root = RootUI.Instance;
        // Debug visibility is set from the new enabled state, so both hide or show together.
        root.enabled = !root.enabled;
        root.SetDebugVisible(root.enabled);
        JBConsole.instance.Visible = false;
      });

    JBConsole.AddMenu("test/Crash",
      () =>
      {
        Debug.Log("Force crash");
        int[] i = new int[1];
        // Writing index 100 of a one-element array throws IndexOutOfRangeException, which nothing
        // here catches.
        i[100] = 0;
      });

    JBConsole.AddMenu("test/CrashIntegrity",
      () =>
      {
        // Logs the same error line twenty times through Debug.LogError.
        for (int i = 0; i < 20; i++)
        {
          Debug.LogError("Inflate Error: invalid stored block lengths (file zip crc32 : 00000000)");
        }
      });

    JBConsole.AddMenu("test/CrashStorage",
      () =>
      {
        Debug.LogError("IOException");
      });

    JBConsole.AddMenu("test/LogStash",
      () =>
      {
        // The message carries the local time, so each send can be told apart.
        string message = "Test logstash call @ " + DateTime.Now;
        LogstashLogger.Instance.SendMessageWithJBLog(message);
      });

    JBConsole.AddMenu("test/Conflict Dialog",
      () =>
      {
        // Three conflicts are built: the first uses the current profile's clide and the other two
        // share one fixed clide; they are stored on the session before the dialog is shown.
        Session.Instance.ProfileConflicts = new List<com.torvinex.rpc.userservice.LoginConflict>(
          new com.torvinex.rpc.userservice.LoginConflict[]
          {
            new com.torvinex.rpc.userservice.LoginConflict()
            {
              type = com.torvinex.rpc.userservice.LoginBy.CINTA,
              clide = Session.Instance.Profile.Clide
            },
            new com.torvinex.rpc.userservice.LoginConflict()
            {
              type = com.torvinex.rpc.userservice.LoginBy.GOOGLE_PLAY,
              clide = "f94f5173-41ca-4000-a9ca-bc624141167c"
            },
            new com.torvinex.rpc.userservice.LoginConflict()
            {
              type = com.torvinex.rpc.userservice.LoginBy.FACEBOOK,
              clide = "f94f5173-41ca-4000-a9ca-bc624141167c"
            }
          });

          JBConsole.instance.Visible = false;
          ProfileConflictDialog.Show();
      });

    JBConsole.AddMenu("login/FORCE FB LOGIN",
      () =>
      {
        // Requests Facebook login with WolfSocial.FB_PERMISSIONS; the callback only logs the
        // response text and error.
        FB.Login(
          WolfSocial.FB_PERMISSIONS,
          (FBResult res) =>
          {
            Debug.Log("Response text=" + res.Text + " error=" + res.Error);
          });
      });
    JBConsole.AddMenu("login/unknown",
      () =>
      {
        // Clears the permanent-login flag and sets the login method back to UNKNOWN without
        // logging out of any service.
        DeviceSettings.AuthLoginByPermanent = false;
        DeviceSettings.AuthLoginBy = com.torvinex.rpc.userservice.LoginBy.UNKNOWN;
        JBConsole.instance.Visible = false;
      });
    JBConsole.AddMenu("login/GooglePlay Login",
      () =>
      {
        WolfSocial.InGameGoogleLogin();
        JBConsole.instance.Visible = false;
      });
    JBConsole.AddMenu("login/GooglePlay Logout",
      () =>
      {
        WolfSocial.InGameGoogleLogout();
        JBConsole.instance.Visible = false;
      });
    JBConsole.AddMenu("login/Facebook Login",
      () =>
      {
        WolfSocial.InGameFacebookLogin();
        JBConsole.instance.Visible = false;
      });
    JBConsole.AddMenu("login/Facebook Logout",
      () =>
      {
        WolfSocial.InGameFacebookLogout();
        JBConsole.instance.Visible = false;
      });
    JBConsole.AddMenu("test/Fill 16mb Mem",
      () =>
      {
        AddJunk16MbMem();
      });
    JBConsole.AddMenu("test/Fill 256mb Mem",
      () =>
      {
        // Sixteen calls at 16 MB each add about 256 MB.
        for (int i = 0; i < 16; i++ )
        {
          AddJunk16MbMem();
        }
      });
    JBConsole.AddMenu("test/low LOD",
      () =>
      {
        // Forces low-memory and low-performance flags and the low LOD level together.
        WolfDevice.IsLowMemory = true;
        WolfDevice.IsLowPerformance = true;
        WolfDevice.GeneralLOD = ELODLevel.Low;
        Logger.Info("Set IsLowMemory, IsLowPerformance, Low LOD");
      });
    JBConsole.AddMenu("dev/Clear prefs",
      () =>
      {
        PlayerPrefs.DeleteAll();
      });
    JBConsole.AddMenu("Server/New Account",
      () =>
      {
        // New Account deletes the stored profile and registration timestamp and clears every auth
        // field before destroying the session and restarting; the profile is deleted again after
        // the restart call.
        UserProfile.Delete();
        EnvironmentPrefs.DeleteKey("RegistrationTimestamp");
        DeviceSettings.AuthCinta = null;
        DeviceSettings.AuthLoginBy = com.torvinex.rpc.userservice.LoginBy.UNKNOWN;
        DeviceSettings.AuthClide = null;
        DeviceSettings.AuthUsername = null;
        DeviceSettings.AuthLoginByPermanent = false;
        Session.Instance.Destroy();
	    App.Instance.Restart();
	    UserProfile.Delete();
      });
    JBConsole.AddMenu("Server/Attack Me",
      () =>
      {
    	comms.AttackMeCommand.CreateAndEnqueue();
      });
    JBConsole.AddMenu("Server/+5 mins",
      () =>
      {
        // Time shifts apply only with mocked comms; online the request is only warned about.
        if (DeviceSettings.MockedComms)
        {
          ServerTime.Instance.AddDebugMinutes(5);
          Logger.Info("Time shifted...");
        }
        else
        {
          Logger.Warn("Can't do time shifting online.");
        }
      });
    JBConsole.AddMenu("Server/+1 hr",
      () =>
      {
        if (DeviceSettings.MockedComms)
        {
          ServerTime.Instance.AddDebugMinutes(60);
          Logger.Info("Time shifted...");
        }
        else
        {
          Logger.Warn("Can't do time shifting online.");
        }
      });
    JBConsole.AddMenu("Server/+1 day",
      () =>
      {
        if (DeviceSettings.MockedComms)
        {
          // 60 * 24 gives 1,440 minutes, one day.
          ServerTime.Instance.AddDebugMinutes(60 * 24);
          Logger.Info("Time shifted...");
        }
        else
        {
          Logger.Warn("Can't do time shifting online.");
        }
      });

    JBConsole.AddMenu("dev/TitanCollection", () =>
        {
           WorldView worldView = WorldView.Current;
           // Needs a current world view; a null profile skips the dialog, while World,
           // DefensiveOwner and PlayerInfo are read without checks.
           if (worldView != null)
           {
               PlayerProfile profile = worldView.World.DefensiveOwner.PlayerInfo.Profile;
               if (profile != null)
               {
                   TitanCollectionDialog.Show(profile.Titans);
               }
           }
        });
	}

  /// <summary>
  /// A 2048×2048 ARGB32 texture at 4 bytes per pixel is 16,777,216 bytes (16 MB), with no mipmaps;
  /// retaining it in the pool under a name built from its hash code keeps it referenced.
  /// </summary>
  private static void AddJunk16MbMem()
  {
    Texture2D df = new Texture2D(2048, 2048, TextureFormat.ARGB32, false);
    string k = "memtest_" + df.GetHashCode();
    df.name = k;
    ResourceLoader.Instance.Pool.Retain(k, df);
    Logger.Info("Adding junk memory of 16mb, pool id: " + k);
  }
}
