/*
 * Logs the player in and hands off to the first world scene. LoginTask shows a transition and
 * waits for the startup permissions check. It then starts CommsLoginTask and AssetLoginTask side
 * by side on the session and polls the shared finished flags each frame until both are set.
 * CommsLoginTask connects, authenticates, syncs, applies the CMS configs and fills the profile,
 * and leaves activeAttack behind. LoginTask then uses that attack to choose between restoring a
 * battle and going home. AssetLoginTask preloads baked assets and prefabs into the resource pool,
 * and UpdateFBFriendsOnServer handles the Facebook friend list once it is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using comms;
using JsonFx.Json;
using ICSharpCode.SharpZipLib.Zip;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class LoginSequence
{
	/// <summary>
	/// Copied into SyncCommand.overrideTutorialGroup before the sync is sent.
	/// </summary>
	public int OverrideTutorialGroup = 0;
	/// <summary>
	/// Chooses the analytics record name ("login-first" or "login") and whether the boot-time event
	/// is sent at the end.
	/// </summary>
	public bool IsFirstAppLoad;

	/// <summary>
	/// Set only at the end of the successful sync branch of CommsLoginTask; the failure branches
	/// exit without setting it.
	/// </summary>
	private bool commsLoginFinished = false;
	/// <summary>
	/// Set by AssetLoginTask, either after all preloads or at once when there is no baked config.
	/// </summary>
	private bool assetLoginFinished = false;
	private bool permissionsCheckFinished = false;
	/// <summary>
	/// Filled from the sync response; when non-null and the feature flag allows, LoginTask restores
	/// this battle instead of going home.
	/// </summary>
	private PlayerToAttackTO activeAttack;
	/// <summary>
	/// Start point for the prf_timing value reported on first app load.
	/// </summary>
	private DateTime startTime;

	/// <summary>
	/// Non-null once a login has begun, and nothing here sets it back to null, so each instance
	/// runs LoginTask at most once.
	/// </summary>
	private Transition.Lock transition;

	public IEnumerator LoginTask(Session session, string environment)
	{
		// A second call finds the lock already taken and exits before touching any state.
		if (transition != null)
		{
			Debug.LogError("Why are you logging in twice?");
			yield break;
		}

		startTime = DateTime.UtcNow;

		Logger.InfoCh("config", "LoginSequence using environment ", environment);
		EnvironmentPrefs.environment = environment;
		DeviceSettings.MockedComms = false;


		// Paired with EndAnalyticRecord below under the same name, so IsFirstAppLoad must not
		// change during the login.
		LoadTimeTracker.StartAnalyticRecord(IsFirstAppLoad ? "login-first" : "login", false);

		transition = Transition.Show(TransitionType.Wolf);
		Transition.SetText(string.Empty);
		Transition.SetProgress(0f);

		WolfDevice.UpdateUsingConfig();						//Config is already loaded from App.cs->EnsureInit

		// The callback ignores success, so both a passed and a failed check let login continue.
		permissionsCheckFinished = false;
		PermissionsChecker permissionsChecker = new PermissionsChecker();
		permissionsChecker.DoStartupPermissionsCheck((bool success) =>
		{
			permissionsCheckFinished = true;
		});

		// Polled once per frame; the checker is disposed only after its callback has fired.
		while (!permissionsCheckFinished)
		{
			yield return null;
		}
		permissionsChecker.Dispose();

		ResourceLoader.Instance.Bundles.StartLoginLoadSequence();

		// Both tasks run at the same time, and each reports completion only through its own flag.
		session.StartCoroutine(CommsLoginTask(session));
		session.StartCoroutine(AssetLoginTask(session));

		while (!assetLoginFinished || !commsLoginFinished)
		{
			yield return null;
		}

		// Comms adds 0.1 five times (0.5) and assets add 0.1 + 0.2 (0.3), so the bar reaches about
		// 0.8 before it jumps to 0.95 here.
		Transition.SetProgress(0.95f);

		BattleInactivePredicate.SetFakeBattleTime();			//Fake up the battle time so it doesn't appear that we are inactive from the last battle

		bool restoreAttack = (activeAttack != null && ConfigUtils.Resolve(Config.Features.restoreOngoingBattle, false));
		Transition.SetText(restoreAttack ? Lang.Tran("loading-previous-attack", "Returning to battle...") : Lang.Tran("loading-world", "Loading homeworld..."));
		// One frame passes so the new text can show before the lock is released.
		yield return null;

		// Released before the scene change so the scene code can manage its own transition.
		transition.Release();

		if (restoreAttack)
		{
			// Rebuilds the battle world from the sync's activeAttack and goes there directly.
			TileWorld world = FindPlayerToAttackPvPCommand.RestorePreviousFindPlayerToAttack(activeAttack);
			yield return session.Scenes.GoToWorld(world, null);
		}
		else
		{
			yield return session.Scenes.GoToHomeOrLastAttack();
		}

		ResourceLoader.Instance.Bundles.LoadAutoDownloadBundles();

		LoadTimeTracker.EndAnalyticRecord(IsFirstAppLoad ? "login-first" : "login");

		if (IsFirstAppLoad)
		{
			// Seconds from LoginTask start to here after the scene has loaded; a 12.5-second boot
			// gives "12.5".
			Dictionary<string, string> parameters = new Dictionary<string, string>
			{
				{ "prf_timing", ((DateTime.UtcNow - startTime).TotalSeconds).ToString() },
			};

			Analytics.AddDeviceParams(parameters);

			Analytics.TrackEvent("performance.track.boottime", parameters);
		}

		App.Instance.ProcessStartParams();				//Processes any launch parameters passed by Unity

        session.VideoAds.Initialise();                  //Initialise video ads sdk. This is made a bit later (not in session.Initialise.) after scene switching to village has occurred.
        session.DeepLinking.Process();                  //Starts the checking of deep link conditions
        session.StartCoroutine(Config.LiveHandle.PreloadLiveConfig());
        TimedThemeUtils.SaveCurrentTimedThemes();
	}

	private IEnumerator CommsLoginTask(Session session)
	{
		// The new profile and event scores are attached to the session before any network work,
		// then filled after the sync.
		UserProfile profile = new UserProfile();
		session.Profile = profile;

		EventScores eventScores = new EventScores();
		session.EventScores = eventScores;

		WolfNetwork net = session.Network;
		// Purge runs before GoOnline.
		net.Purge();
		net.GoOnline();

		WolfSocial.FacebookInit();
		WolfSocial.Initialise();
		// Social startup text is forwarded to the transition, and its numeric progress is ignored.
		yield return session.StartCoroutine(WolfSocial.StartupTask((string progressText) =>
		{
			Transition.SetText(progressText);
		}, (float progress) =>
		{
		}));

		Transition.SetText(Lang.Tran("loading-connect", "Connecting..."));
		// Waits only while the status is Connecting; any other status, including a failed
		// connection, moves on to Auth.
		while (net.Status == WolfNetwork.WolfNetworkStatus.Connecting)
		{
			yield return null;
		}

		net.Auth();

		Transition.AddProgress(0.1f);
		Transition.SetText(Lang.Tran("loading-auth", "Authenticating..."));

		// The same pattern applies: the loop leaves as soon as the status stops being
		// Authenticating.
		while (net.Status == WolfNetwork.WolfNetworkStatus.Authenticating)
		{
			yield return null;
		}

		Transition.AddProgress(0.1f);
		Transition.SetText(Lang.Tran("loading-sync", "Syncing..."));

		WolfServiceResult syncResult = new WolfServiceResult();
		SyncCommand cmd = new SyncCommand();
		cmd.overrideTutorialGroup = OverrideTutorialGroup;
		yield return session.StartCoroutine(cmd.Execute(syncResult));

		float startCmsLoadTime = Time.time;
		// Success needs a response, a respSync and a player; any other case goes to the error
		// handling in the else branch.
		if (syncResult.Response != null && syncResult.Response.respSync != null && syncResult.Response.respSync.player != null)
		{
			Transition.AddProgress(0.1f);
			bool gameConfigReady = false;
			bool langConfigReady = false;

			RespSync sync = syncResult.Response.respSync;

			// Config is touched only when the sync holds inline data or a version for the game or
			// lang config.
			bool syncConfigHasCMS = (sync.langConfig != null || sync.gameConfig != null || sync.langConfigBytes != null || sync.gameConfigBytes != null || sync.gameConfigVersion != null || sync.langConfigVersion != null);
			if (syncConfigHasCMS)							//Only update Config if the sync contained one
			{
				Transition.SetText(Lang.Tran("loading-config", "Gathering ancient powers"));
				yield return null;

				// Inline JSON or bytes win over a version. A version is fetched from the web, and
				// if that returns null it falls back to GetCMSCommand. With neither, the config
				// counts as ready.
				if(sync.gameConfig != null || sync.gameConfigBytes != null){
					Config.GameHandle.TrySetAndSaveEither(sync.gameConfig, sync.gameConfigBytes);
					gameConfigReady = true;
				}
				else if (sync.gameConfigVersion != null && sync.gameConfigVersion.Length > 0){
					Logger.InfoCh("config", "Going to get gameConfig version "+sync.gameConfigVersion+" from Web");
					// The callbacks set the captured local flags, which the wait loop below reads.
					session.StartCoroutine(CMSDownloader.DownloadCMS(session, CMSDownloader.eCMSType.GameConfig, sync.gameConfigVersion, (gameConfigBytes) => {
						if(gameConfigBytes != null){
							Logger.InfoCh("config", "gameconfig retrieved from Web");
							gameConfigReady = true;
							Config.GameHandle.SetAndSave(gameConfigBytes);
						}else{
							Logger.InfoCh("config", "gameconfig retrieval failed - using GetCMSCommand");
							GetCMSCommand.CreateAndEnqueue(ReqGetCMS.CMSType.GameConfig, sync.gameConfigVersion, (RespGetCMS resp) => {
								if(resp.gameConfig != null){
									Logger.InfoCh("config", "Got config ", resp.gameConfig.version);
									Config.GameHandle.SetAndSave(resp.gameConfig);
									gameConfigReady = true;
								}else{
									Logger.ErrorCh("config", 75, "Error getting gameconfig from GetCMSCommand");
								}
							});
						}
					}));
				}else{
					gameConfigReady = true;
				}
				// Lang config follows the same inline, then web, then GetCMSCommand chain as the
				// game config.
				if(sync.langConfig != null || sync.langConfigBytes != null){
					Config.LangHandle.TrySetAndSaveEither(sync.langConfig, sync.langConfigBytes);
					langConfigReady = true;
				}
				else if (sync.langConfigVersion != null && sync.langConfigVersion.Length > 0){
					Logger.InfoCh("config", "Going to get langConfig version "+sync.langConfigVersion+" from Web");
					session.StartCoroutine(CMSDownloader.DownloadCMS(session, CMSDownloader.eCMSType.LangConfig, sync.langConfigVersion, (langConfigBytes) => {
						if(langConfigBytes != null){
							Logger.InfoCh("config", "langConfig retrieved from Web");
							langConfigReady = true;
							Config.LangHandle.SetAndSave(langConfigBytes);
						}else{
							Logger.InfoCh("config", "langConfig retrieval failed - using GetCMSCommand");
							GetCMSCommand.CreateAndEnqueue(ReqGetCMS.CMSType.LangConfig, sync.langConfigVersion, (RespGetCMS resp) => {
								if(resp.langConfig != null){
									Config.LangHandle.SetAndSave(resp.langConfig);
									langConfigReady = true;
								}else{
									Logger.ErrorCh("config", 75, "Error getting langconfig from GetCMSCommand");
								}
							});
						}
					}));
				}else{
					langConfigReady = true;
				}

				//Wait for above to finish
				while(!gameConfigReady || !langConfigReady)
				{
					// One frame per check; the loop ends only once both flags are true, and a
					// failed GetCMSCommand leaves its flag false.
					yield return null;
				}
				yield return null;
			}

			// if we have the news config or we don't need the news config, continue on. Correction: We don't need sync on the news config, will download in background
			if (sync.newsConfig != null || sync.newsConfigBytes != null) {
				Config.NewsHandle.TrySetAndSaveEither(sync.newsConfig, sync.newsConfigBytes);
			}
			else if(sync.newsConfigVersion != null && sync.newsConfigVersion.Length > 0){
				Logger.InfoCh("config", "Going to get newsConfig version "+sync.newsConfigVersion+" from Web");
				session.StartCoroutine(CMSDownloader.DownloadCMS(session, CMSDownloader.eCMSType.NewsConfig, sync.newsConfigVersion, (newsConfigBytes) => {
					if(newsConfigBytes != null){
						Config.NewsHandle.SetAndSave(newsConfigBytes);
					}else{
						Logger.InfoCh("config", "newsConfig retrieval failed - using GetCMSCommand");
						GetCMSCommand.CreateAndEnqueue(ReqGetCMS.CMSType.NewsConfig, sync.newsConfigVersion, (RespGetCMS resp) => {
							if(resp.newsConfig != null){
								Config.NewsHandle.SetAndSave(resp.newsConfig);	
							}else{
								Logger.ErrorCh("config", 75, "Error getting newsConfig from GetCMSCommand");
							}
						});
					}
				}));
			}
            // Time from the end of the sync to here, including any wait for the game and lang
            // configs.
            Logger.DebugCh("config", "Loaded Config In", Time.time - startCmsLoadTime, "s");

			Transition.AddProgress(0.1f);
			Transition.SetText(Lang.Tran("loading-postsync", "Unleashing ancient powers"));
			yield return null;

			// Runs again so device settings pick up the game config that may have just been saved.
			WolfDevice.UpdateUsingConfig();
			
			Logger.InfoCh("comms", "Sync profile", sync.player.villageLayout.entities.Length, sync.player.profile.name, sync.player.profile.nameId);
			// Fills the profile from the sync before anything below reads Profile.
			profile.PopulateFromSync(sync);
 			DeviceSettings.RegistrationTimestamp = sync.player.profile.registrationTimestamp;

			eventScores.PopulateFromTO(sync.eventScore);

            // Builds a rich-text block listing the owned and challenged relic ids, with "NONE"
            // when there is none, and logs it.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<color=magenta>------RELICS------");
            RelicData relic = RelicUtils.GetAllianceRelic(Session.Instance.Profile);
            RelicData biddingRelic = RelicUtils.GetChallengingRelic(Session.Instance.Profile);
            string currentRelic = (relic != null) ? relic.id : "NONE";
            string currentBiddingRelic = (biddingRelic != null) ? biddingRelic.id : "NONE";
            sb.AppendLine("  Owned Relic: " + currentRelic);
            sb.AppendLine("  Bidding On Relic: " + currentBiddingRelic);
            sb.AppendLine("------RELICS------</color>");
            WolfLogging.ColorDebugUnity("##### RELIC INFO #####");
            Debug.Log(sb.ToString());
			WolfIAP.Initialise();

            DailyCampaignUtils.UpdateDailyPlayTime();

            TavernCollectDialog.FacebookReminderShown = false;

			Logger.InfoCh("comms", "Player clide: ", profile.Clide);
			Analytics.StartSession();

			AppCrashDetection.FlushAnalyticReport();

			yield return ResourceLoader.Instance.Bundles.LoadRequiredPostLoginBundles();

			// Stored for LoginTask, which reads it only after this task has set its flag.
			activeAttack = sync.activeAttack;
			profile.World.Entities.SyncValidatedBuildings();

			// Pre-sync live notifications are flushed before the historic and missed lists are
			// added.
			session.Notifications.FlushPreSyncLiveNotifications();
			session.Notifications.Add(sync.historicNotifications, NotificationPeriod.Historic);
			session.Notifications.Add(sync.missedNotifications, NotificationPeriod.AtSync);
			session.Reminders.Invalidate();
			session.WatchAccessory.Invalidate(3f);

			Poller.Create(session);					//keep polling for new messages and notifications
			// The sync gives the player's alliance but not its role there; the server tells it.
			if (profile.AllianceMembership != null)
			{
				SyncMembershipRoleCommand.CreateAndEnqueue();
			}

			PluginListener.Instance.RegisterForPush();
			if (sync.player.profile.debug)
			{
				WolfLogging.StartConsole();
			}

			// The loaded friends go to UpdateFBFriendsOnServer, which decides whether the server
			// needs them.
			session.StartCoroutine(WolfSocial.LoadFacebookFriends(UpdateFBFriendsOnServer));

            //Adjust Launch and LoggedIn events
            Analytics.AdjustInitialise((com.adjust.sdk.ResponseData response) =>
                {
                    // "launch" is tracked only when the success value is present and true;
                    // "loggedin" is tracked on every callback.
                    if (response.success.HasValue)
                    {
                        if (response.success.Value)
                        {
                            Analytics.AdjustTrackEvent("launch", null);
                        }
                    }
                    Analytics.AdjustTrackEvent("loggedin", null);
                });
            Analytics.TrackFBEvent("fb_mobile_activate_app", null, null);

            // Adds the component to the app object only if it is not already there.
            NGUITools.AddMissingComponent<AdBrixManager>(App.Instance.gameObject);

			Transition.AddProgress(0.1f);
			yield return null;
			// Set after one more frame, so LoginTask sees completion on a later frame.
			commsLoginFinished = true;
		}
		else
		{
			// A missing response shows the offline dialog, and a non-OK status or missing sync
			// data throws error 28.
			if (syncResult.Response == null)
			{
				OfflineUtils.ShowOfflineDialog();
				yield break;
			}
			else if (syncResult.Response.status != RespStatus.OK)
			{
				App.Instance.Errors.Throw(new ErrorIncident(28, null, "Sync.status was not ok: " + syncResult.Response.status));
				yield break;
			}
			else if (syncResult.Response.respSync == null || syncResult.Response.respSync.player == null)
			{
				App.Instance.Errors.Throw(new ErrorIncident(28, null, "Sync had null values."));
				yield break;
			}
			else
			{
				OfflineUtils.ShowOfflineDialog();
				yield break;
			}
		}
	}

	/// <summary>
	/// Sends Facebook friends to the server only when none are cached or the refresh interval has
	/// passed. Leaves at once if config, session or server time is missing.
	/// </summary>
	public static void UpdateFBFriendsOnServer (List<WolfSocial.FBFriendData> friendData) {

		//Do some checks before sending the update
		if(Config.Shared != null && Config.Globals != null 
			&& Config.Globals.friendConfig != null
			&& Session.Instance != null
			&& ServerTime.Instance != null){

			bool doUpdateFBFriendsOnServer = false;

			UserProfile profile = Session.Instance.Profile;
			if(profile != null && profile.Friends != null && profile.Friends.friendsTO != null){

				long curTimeL = ServerTime.Instance.GetCurrentTimeLong();
				com.torvinex.wolf.model.FriendsCollectionTO friendsCollectionTO = profile.Friends.friendsTO;
				// An empty cache always triggers an update, even when friendData is null or empty.
				if(friendsCollectionTO.friends == null || friendsCollectionTO.friends.Length == 0){								//If we have no friends cached
					friendsCollectionTO.lastRefreshTime = curTimeL;																//Update the refresh timer
					doUpdateFBFriendsOnServer = true;
				}else{
					if(friendData != null && friendData.Count > 0){																//If Facebook sent us no friends, no point in sending the command
						ConfigFriends friendConfig = Config.Globals.friendConfig;
						// The difference must be strictly greater: with lastRefreshTime 1000, an
						// interval of 3600 and now 5000, the gap is 4000, so an update is sent.
						if((curTimeL - friendsCollectionTO.lastRefreshTime) > friendConfig.updateFriendsRefreshInterval){		//If our refrsh period has elapsed...
							friendsCollectionTO.lastRefreshTime = curTimeL;															//Update the refresh timer
							doUpdateFBFriendsOnServer = true;
						}
					}
				}
            }

			if(doUpdateFBFriendsOnServer){
				Logger.InfoCh("social", "WolfSocial.UpdateFBFriendsOnServer going to update");
				// Dictionary.Add throws on a repeated key, so friend IDs in friendData must be
				// unique.
				Dictionary<string,WolfSocial.FBFriendData> fbIDToFriendData = new Dictionary<string, WolfSocial.FBFriendData>();
				List<string> FBIds = new List<string>();
				if(friendData != null)
				{
					foreach (WolfSocial.FBFriendData friend in friendData)
					{
						fbIDToFriendData.Add(friend.ID, friend);
						FBIds.Add(friend.ID);	
					}
				}

				// When friendData is null, an empty ID list is sent.
				GetClidesByFacebookIdCommand.Send(FBIds, (com.torvinex.rpc.userservice.FacebookClideTO[] fbClideTos) => {
					if(fbClideTos != null){
						Logger.InfoCh("social", "WolfSocial.UpdateFBFriendsOnServer GetClidesByFacebookIdCommand received " + fbClideTos.Length + " friends");
						List<com.torvinex.wolf.commands.FacebookFriendTO> friendsList = new List<com.torvinex.wolf.commands.FacebookFriendTO>();
						
						foreach(com.torvinex.rpc.userservice.FacebookClideTO fbClideTo in fbClideTos)
						{	
							com.torvinex.wolf.commands.FacebookFriendTO friend = new com.torvinex.wolf.commands.FacebookFriendTO();
							friend.clide = fbClideTo.clide;
							friend.facebookId = fbClideTo.facebookId;
							// Defaults to an empty name when the returned Facebook ID is not in
							// the local list.
							friend.facebookName = string.Empty;
							if(fbIDToFriendData.ContainsKey(fbClideTo.facebookId))
							{
								friend.facebookName = fbIDToFriendData[fbClideTo.facebookId].Name;
							}
							friendsList.Add(friend);
						}	
						// The local friend collection is replaced only when the server reports
						// success.
						ReqUpdateFriendsCommand.Send(friendsList.ToArray(), 
							(bool success, com.torvinex.wolf.model.FriendsCollectionTO friendCollection) => {
							Logger.InfoCh("social", "WolfSocial.UpdateFBFriendsOnServer ReqUpdateFriendsCommand complete - result = " + success);	
							if(success){
								UserProfile.Current.Friends.Update(friendCollection);
							}
						});
					}else{
						Logger.InfoCh("social", "WolfSocial.UpdateFBFriendsOnServer GetClidesByFacebookIdCommand received no friends");
					}
				});
			}
		}
	}

	/// <summary>
	/// Preloads baked assets one frame at a time so the comms work and the transition keep running.
	/// </summary>
	private IEnumerator AssetLoginTask(Session session)
	{
		yield return new WaitForSeconds(0.2f);		//Wait a little longer before starting the load

		GameConfig sharedBaked = Config.SharedBaked;
		// Without a baked config nothing is preloaded and no progress is added, so the bar gets
		// only the comms share.
		if (sharedBaked == null || sharedBaked.globals == null)
		{
			assetLoginFinished = true;
			yield break;
		}

		foreach (UnityAsset asset in sharedBaked.globals.preloadAssets)
		{
			Preload(asset);
			yield return null;
		}

		yield return null;

		foreach (BuildingTemplate building in Config.SharedBaked.globals.preloadBuildings)
		{
			// Null entries in the building list are skipped.
			if (building == null)
			{
				continue;
			}

			Preload(building.prefab);
			yield return null;

			// All of a building's sprites load in the same frame, after its prefab.
			foreach (UnityAsset asset in building.sprites)
			{
				Preload(asset);
			}
			yield return null;
		}

		if (Config.SharedBaked.villagerConfig != null &&
				Config.SharedBaked.villagerConfig.basicVillager != null)
		{
			Preload(Config.SharedBaked.villagerConfig.basicVillager.prefab);
			yield return null;
		}

		RootUI.Instance.PreloadFonts();
		Transition.AddProgress(0.1f);
		yield return null;

		// Each prefab is retained in the pool under a fixed key.
		ResourceLoader.Instance.Pool.Retain("preload_canvas", WorldView.LoadHomeCanvasPrefab());
		yield return null;

        ResourceLoader.Instance.Pool.Retain("preload_tileworld", WorldView.LoadTileWorldPrefab());
        yield return null;

        ResourceLoader.Instance.Pool.Retain("preload_canvadHud", CanvasHud.LoadPrefab());
        yield return null;

        ResourceLoader.Instance.Pool.Retain("preload_sidebar", SideBar.LoadBakedPrefab());
		yield return null;

		Sound.EnsureInitialized();
		Transition.AddProgress(0.2f);

		assetLoginFinished = true;
	}

	/// <summary>
	/// Loads the asset and retains it in the pool under "preload_" plus its id, so asset "x" is
	/// kept as "preload_x".
	/// </summary>
	private void Preload(UnityAsset asset)
	{
		if (asset == null)
		{
			return;
		}

		UnityEngine.Object obj = ResourceLoader.Instance.Load(asset, true);
		// Unity's bool conversion is false for a null or destroyed object, so only a loaded object
		// is retained.
		if (obj)
		{
			ResourceLoader.Instance.Pool.Retain("preload_" + asset.id, obj);
		}
	}
}
