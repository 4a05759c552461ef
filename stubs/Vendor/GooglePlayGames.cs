// Stand-in for Google Play Games for Unity (GooglePlayGames): plain replacement that stays signed out.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Activate() { return Instance; }

        public bool IsAuthenticated() { return false; }

        /// <summary>Always calls back false: no account is signed in.</summary>
        public void Authenticate(Action<bool> callback, bool silent = false) { callback?.Invoke(false); }

        /// <summary>Id of the signed-in player; null while signed out.</summary>
        public string GetUserId() { return IsAuthenticated() ? string.Empty : null; }

        /// <summary>Calls back false: nothing is reported while signed out.</summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback) { callback?.Invoke(IsAuthenticated()); }

        public void SignOut()
        {
        }
    }
}
