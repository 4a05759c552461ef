using com.torvinex.logging;

namespace comms
{
    /// <summary>Routes the network layer's log lines to the game's "comms" channel.</summary>
    public class NetworkLogger : INetworkLogger
    {
        public void Info(string message)
        {
            Logger.InfoCh("comms", message);
        }

        public void Warn(string message)
        {
            Logger.WarnCh("comms", message);
        }

        public void Error(string message)
        {
            Logger.ErrorCh("comms", 9, message);
        }
    }
}
