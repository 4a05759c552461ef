using System;
using com.torvinex.network.proto;

namespace com.torvinex.network
{
    /// <summary>A message connection to the game gateway. Every callback arrives on the Unity thread.</summary>
    public interface INetwork : IDisposable
    {
        NetworkListener NetworkListener { get; set; }
        ConnectionInfo ConnectionInfo { get; }
        bool IsConnected { get; }

        /// <summary>Raised for server messages that answer no request.</summary>
        event Action<NetworkResponse> OnPushMessageReceived;

        void Connect();
        void Disconnect();
        void Send(ClientServerMessageHeader header, byte[] payload, INetworkResponseListener listener);

        /// <summary>Waits up to the given seconds for calls in flight, delivering their callbacks.</summary>
        void FlushCallsBlocking(float seconds);
        void Pause();
        void Resume();
    }
}
