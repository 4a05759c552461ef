namespace com.torvinex.network
{
    /// <summary>Told of connection changes, on the Unity thread.</summary>
    public interface NetworkListener
    {
        void OnNetworkConnected();
        void OnNetworkDisconnected();
    }
}
