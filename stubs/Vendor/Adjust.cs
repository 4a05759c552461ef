// Stand-in for the Adjust attribution SDK (com.adjust.sdk): plain replacement that keeps the tracked
// events in memory and sends nothing, so no response ever comes back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class ResponseData
    {
        public bool? success;
        public bool? willRetry;
        public string error;
        public string eventToken;
    }

    public static class AdjustUtil
    {
        public enum LogLevel { VERBOSE = 1, DEBUG, INFO, WARN, ERROR, ASSERT }
    }

    public class Adjust : MonoBehaviour
    {
        private static Action<ResponseData> responseDelegate;

        /// <summary>Events tracked (token, revenue in cents or null, parameters).</summary>
        public static readonly List<(string token, double? cents, Dictionary<string, string> parameters)> Tracked = new List<(string, double?, Dictionary<string, string>)>();

        public static void setResponseDelegate(Action<ResponseData> callback) { responseDelegate = callback; }

        public static void trackEvent(string eventToken, Dictionary<string, string> parameters = null)
        {
            Tracked.Add((eventToken, null, parameters));
        }

        public static void trackRevenue(double cents, string eventToken = null, Dictionary<string, string> parameters = null)
        {
            Tracked.Add((eventToken, cents, parameters));
        }
    }
}
