// Stand-in for the video ad network SDK (rewarded video offers): plain replacement that contacts no
// ad server, so no ad is ever available and a requested ad finishes unwatched.
using System;

public static class VideoAdNetwork
{
    public static bool Started { get; private set; }

    public static void Start(string appId, string securityToken)
    {
        Started = true;
    }

    /// <summary>No ad server: nothing is ever ready to show.</summary>
    public static bool IsAdAvailable => false;

    /// <summary>Calls back false (not watched) at once, since there is no ad to show.</summary>
    public static void ShowAd(Action<bool> finished)
    {
        finished?.Invoke(false);
    }
}
