// Stand-in for the Facebook SDK for Unity (FB, FBResult): plain replacement that talks to no server.
// It stays signed out: logins and requests call back with an error, app events are kept in memory.
using System;
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    private const string SignedOut = "Not signed in to Facebook (stand-in)";

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn => false;
    public static string UserId => "";
    public static string AccessToken => "";

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        onInitComplete?.Invoke();
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        callback?.Invoke(new FBResult("{\"is_logged_in\":false}", SignedOut));
    }

    public static void Logout()
    {
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        callback?.Invoke(new FBResult("", SignedOut));
    }

    /// <summary>No link opened the app, so the result is empty.</summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        callback?.Invoke(new FBResult(""));
    }

    public static class AppEvents
    {
        /// <summary>Events logged, kept in memory (name, value, parameters); nothing is sent.</summary>
        public static readonly List<(string name, float? value, Dictionary<string, object> parameters)> Logged = new List<(string, float?, Dictionary<string, object>)>();

        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Logged.Add((logEvent, valueToSum, parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
        {
            Logged.Add(("fb_mobile_purchase:" + currency, logPurchase, parameters));
        }
    }
}
