// Stand-in for the IGAWorks AdBrix SDK (AdBrixManager): plain replacement that keeps the events in
// memory and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class AdBrixManager : MonoBehaviour
{
    public static string UserId { get; private set; }
    /// <summary>Events given, as "kind:name:param".</summary>
    public static readonly List<string> Events = new List<string>();

    public static void SET_USERID(string userId) { UserId = userId; }
    public static void SET_FIRSTTIME_EXPERIENCE_EVENT(string eventName, string param = "") { Events.Add("ftx:" + eventName + ":" + param); }
    public static void SET_RETENTION_EVENT(string eventName, string param = "") { Events.Add("retention:" + eventName + ":" + param); }
}
