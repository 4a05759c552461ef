/*
 * Creates one hidden GameObject, kept across scene loads, on the first Register. From its Update
 * it calls Pump on every registered network each frame, which is how their queued callbacks reach
 * the Unity thread.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.torvinex.network
{
    /// <summary>Pumps every live SANetwork once a frame, so their callbacks run on the Unity thread.</summary>
    internal class NetworkDispatcher : MonoBehaviour
    {
        private static NetworkDispatcher instance;
        private static readonly List<SANetwork> networks = new List<SANetwork>();

        internal static void Register(SANetwork network)
        {
            if (instance == null)
            {
                var go = new GameObject("SANetworkDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<NetworkDispatcher>();
            }
            networks.Add(network);
        }

        internal static void Unregister(SANetwork network)
        {
            networks.Remove(network);
        }

        void Update()
        {
            // Iterates a copy, so a callback that disposes or creates a network, and so changes
            // the list, cannot break the loop.
            foreach (var network in networks.ToArray())
            {
                network.Pump();
            }
        }
    }
}
