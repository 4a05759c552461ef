/*
 * Holds a plain copy of the connection's state and formats it on one line.
 */
using System;

namespace com.torvinex.network
{
    /// <summary>A snapshot of the connection, for logs and debug screens.</summary>
    public class ConnectionInfo
    {
        public string host;
        public int port;
        public bool useSsl;
        public bool connected;
        public DateTime connectedSince;
        public long bytesSent;
        public long bytesReceived;
        public int pendingCalls;

        public override string ToString()
        {
            // For example, host h, port 443 with SSL, connected, 10 sent, 20 received and 0
            // pending gives "h:443 (ssl) connected=True sent=10B received=20B pending=0".
            return string.Format("{0}:{1}{2} connected={3} sent={4}B received={5}B pending={6}",
                host, port, useSsl ? " (ssl)" : "", connected, bytesSent, bytesReceived, pendingCalls);
        }
    }
}
