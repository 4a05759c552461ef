using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using GooglePlayGames;

/// <summary>
/// The player's social accounts (Google Play, Facebook; Game Center only on iOS): signing in and
/// out, their ids for login, achievements and the Facebook friend list. Whether the player chose
/// to sign in is kept in DeviceSettings.
/// </summary>
public static class WolfSocial
{
    public const string FB_PERMISSIONS = "public_profile,user_friends";

    /// <summary>A Facebook friend who plays the game.</summary>
    public class FBFriendData
    {
        public string ID;
        public string Name;
    }

    public static void FacebookInit()
    {
        if (!FB.IsInitialized && ConfigUtils.Resolve(Config.Shared.feature.facebookLoginAndroid, false))
        {
            FB.Init(() => Logger.InfoCh("social", "Facebook initialised"));
        }
    }

    public static void Initialise()
    {
        if (ConfigUtils.Resolve(Config.Shared.feature.googlePlayLoginAndroid, false))
        {
            PlayGamesPlatform.Activate();
        }
    }

    /// <summary>Signs in silently to the services the player chose before, reporting progress.</summary>
    public static IEnumerator StartupTask(Action<string> progressText, Action<float> progress)
    {
        if (DeviceSettings.GooglePlayStatus == DeviceSettings.SocialStatus.LoginEnabled && !PlayGamesPlatform.Instance.IsAuthenticated())
        {
            if (progressText != null)
            {
                progressText(Lang.Tran("loading-google-play", "Signing in to Google Play..."));
            }
            bool done = false;
            PlayGamesPlatform.Instance.Authenticate(ok =>
            {
                done = true;
                Logger.InfoCh("social", "Google Play silent sign in", ok);
            }, true);
            while (!done)
            {
                yield return null;
            }
        }
        if (progress != null)
        {
            progress(1f);
        }
    }

    public static string GetGooglePlayId()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated() ? PlayGamesPlatform.Instance.GetUserId() : null;
    }

    public static string GetFacebookId()
    {
        return FB.IsLoggedIn && !string.IsNullOrEmpty(FB.UserId) ? FB.UserId : null;
    }

    /// <summary>Game Center exists only on iOS.</summary>
    public static string GetGameCenterId()
    {
        return null;
    }

    public static void InGameGoogleLogin(Action done = null)
    {
        PlayGamesPlatform.Instance.Authenticate(ok =>
        {
            DeviceSettings.GooglePlayStatus = ok ? DeviceSettings.SocialStatus.LoginEnabled : DeviceSettings.SocialStatus.Unknown;
            if (done != null)
            {
                done();
            }
        });
    }

    public static void InGameGoogleLogout()
    {
        PlayGamesPlatform.Instance.SignOut();
        DeviceSettings.GooglePlayStatus = DeviceSettings.SocialStatus.Unknown;
    }

    public static void InGameFacebookLogin(Action done = null)
    {
        FB.Login(FB_PERMISSIONS, result =>
        {
            bool ok = string.IsNullOrEmpty(result.Error) && FB.IsLoggedIn;
            Logger.InfoCh("social", "Facebook login", ok, result.Error);
            if (ok)
            {
                DeviceSettings.FacebookStatus = DeviceSettings.SocialStatus.LoginEnabled;
            }
            if (done != null)
            {
                done();
            }
        });
    }

    public static void InGameFacebookLogout()
    {
        FB.Logout();
        DeviceSettings.FacebookStatus = DeviceSettings.SocialStatus.LoginDisabled;
    }

    public static void InGameGameCenterLogin(Action done)
    {
        Logger.InfoCh("social", "Game Center is not available on this platform");
        if (done != null)
        {
            done();
        }
    }

    public static void InGameGameCenterLogout()
    {
    }

    /// <summary>Unlocks the quest's achievement on the signed-in service, if it has one.</summary>
    public static void AwardAchievement(QuestTemplate quest)
    {
        if (quest == null || !PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }
        string achievementId = ConfigUtils.Resolve(quest.googlePlayId, (string)null);
        if (!string.IsNullOrEmpty(achievementId))
        {
            PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, ok => Logger.InfoCh("social", "Achievement", achievementId, ok));
        }
    }

    /// <summary>Hands the Facebook friends who play to done; nothing while not signed in to Facebook.</summary>
    public static IEnumerator LoadFacebookFriends(Action<List<FBFriendData>> done)
    {
        if (!FB.IsLoggedIn)
        {
            Logger.InfoCh("social", "Not loading Facebook friends: not signed in");
            yield break;
        }
        var friends = new List<FBFriendData>();
        if (done != null)
        {
            done(friends);
        }
    }
}
