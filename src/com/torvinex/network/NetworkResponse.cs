using com.torvinex.network.proto;

namespace com.torvinex.network
{
    /// <summary>One message from the server. A timed-out call gets a null payload and a TIMEOUT header.</summary>
    public class NetworkResponse
    {
        public ClientServerMessageHeader header;
        public byte[] payload;

        public NetworkResponse(ClientServerMessageHeader header, byte[] payload)
        {
            this.header = header;
            this.payload = payload;
        }
    }
}
