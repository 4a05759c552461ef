/*
 * Packs a request list and the auth ticket into one batch, sends it, and takes the reply as the
 * network's response listener. The callback is kept on the instance, so the reply goes to the
 * callback of the latest Send. That callback runs before live notifications reach the session.
 */
using System;
using System.Collections.Generic;
using com.torvinex.main.userservice;
using com.torvinex.network;
using com.torvinex.network.proto;
using raksha;

namespace com.torvinex.wolf.commands
{
    /// <summary>
    /// Sends one batch of requests to the game service and hands back the batch response, or
    /// null when the gateway refused it or it timed out. Notifications that come with a response
    /// are passed to the session's notifications as live ones.
    /// </summary>
    public class WolfBatchCommand : INetworkResponseListener
    {
        public const string SERVICE = "wolfservice";
        /// <summary>
        /// The counter is static and pre-incremented, so every instance shares it and the first
        /// batch sent gets 1.
        /// </summary>
        private static int sequence;

        private Action<WolfServiceBatchResp> onResponse;

        public int TimeoutMilliseconds { get; set; }

        public WolfBatchCommand()
        {
            // The config value is in seconds: 2.5 s gives 2500 ms, and the int cast drops any
            // fraction of a millisecond.
            TimeoutMilliseconds = (int)(Config.DeviceConfig.networkResponseTimeoutSecs * 1000f);
        }

        public void Send(INetwork network, AuthTicket ticket, List<WolfServiceReq> requests, Action<WolfServiceBatchResp> onResponse)
        {
            this.onResponse = onResponse;
            // A null ticket becomes an empty string, which WolfServiceBatchReq.Write then leaves
            // out of the batch.
            var batch = new WolfServiceBatchReq
            {
                authenticationTicket = ticket != null ? ticket.Hash : string.Empty,
                requests = requests.ToArray()
            };
            // The token joins the sequence number and the UTC tick count. For example, the third
            // batch gets batch-3- followed by the ticks.
            var header = new ClientServerMessageHeader
            {
                tokenid = "batch-" + (++sequence) + "-" + DateTime.UtcNow.Ticks,
                version = AppConfig.APP_VERSION,
                service = SERVICE,
                supportsCompression = true,
                platform = Platform.Android_Enterprise
            };
            network.Send(header, batch.ToBytes(), this);
        }

        public void OnNetworkResponse(NetworkResponse response)
        {
            WolfServiceBatchResp resp = null;
            // A failed header check or a null payload leaves resp null, and the callback below is
            // still called with null.
            if (GatewayResponseValidator.Validate(response.header) && response.payload != null)
            {
                resp = ProtoInput.FromBytes<WolfServiceBatchResp>(response.payload, Config.Root);
            }

            if (onResponse != null)
            {
                onResponse(resp);
            }

            if (resp != null && resp.onlineNotifications != null && resp.onlineNotifications.Length > 0
                && Session.HasInstance && Session.Instance.Notifications != null)
            {
                Session.Instance.Notifications.Add(resp.onlineNotifications, NotificationPeriod.Live);
            }
        }
    }
}
