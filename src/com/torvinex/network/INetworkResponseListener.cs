namespace com.torvinex.network
{
    /// <summary>Gets the response (or the timeout) of one sent message, on the Unity thread.</summary>
    public interface INetworkResponseListener
    {
        int TimeoutMilliseconds { get; set; }
        void OnNetworkResponse(NetworkResponse response);
    }
}
