using com.torvinex.network.proto;

namespace com.torvinex.network
{
    /// <summary>Checks the gateway's verdict in a response header before its payload is used.</summary>
    public static class GatewayResponseValidator
    {
        /// <summary>True for an OK header; any other status is logged as a comms error.</summary>
        public static bool Validate(ClientServerMessageHeader header)
        {
            if (header == null)
            {
                Logger.ErrorCh("comms", 10, "Gateway response without header");
                return false;
            }
            if (header.status != HeaderStatus.OK)
            {
                Logger.ErrorCh("comms", 10, "Gateway response error", header.tokenid, header.status);
                return false;
            }
            return true;
        }
    }
}
