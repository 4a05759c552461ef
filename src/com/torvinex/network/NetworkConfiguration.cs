using com.torvinex.logging;

namespace com.torvinex.network
{
    /// <summary>Where and how SANetwork connects. retryWaitTime is in seconds (the config's networkRetryWaitTime), connectTimeout in milliseconds.</summary>
    public class NetworkConfiguration
    {
        public string host = "localhost";
        public int port = 443;
        public bool useSsl = true;
        /// <summary>Further connect attempts after a failed one, each after retryWaitTime.</summary>
        public int retryCount;
        public int retryWaitTime;
        public int connectTimeout = 10000;

        [JsonFx.Json.JsonIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public INetworkLogger logger;
    }
}
