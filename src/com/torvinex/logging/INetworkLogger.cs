namespace com.torvinex.logging
{
    /// <summary>Receives the network layer's log lines; the game routes them to its own logger.</summary>
    public interface INetworkLogger
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }
}
