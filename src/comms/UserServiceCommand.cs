/*
 * Base for user service requests: a subclass fills in the request body in Execute, and Send wraps
 * it with a sequence id, an optional auth ticket and a message header before handing it to the
 * network with a listener. The listener validates the response header, parses the payload into a
 * BaseResp and passes it, or null, to the callback. ExecuteTask runs the exchange as a coroutine
 * that records latency and finishes once the callback has fired.
 */
using raksha;
using Raksha.Extensions;

using com.torvinex.main.userservice;
using com.torvinex.rpc.userservice;
using com.torvinex.network.proto;
using System;
using System.Collections;
using com.torvinex.network;
using System.Collections.Generic;
using com.torvinex.logging;

namespace comms
{
    public abstract class UserServiceCommand
    {
		private class UserServiceCommandResponseListener : INetworkResponseListener
		{
			public Action<BaseResp> OnResponse;
			/// <summary>
			/// Defaults to 30 seconds.
			/// </summary>
			private int timeoutMilliseconds = 30000;

            public UserServiceCommandResponseListener(Action<BaseResp> onResponse)
            {
                OnResponse = onResponse;
            }

            public int TimeoutMilliseconds {
				get {
					return timeoutMilliseconds;
				}
				set {
					timeoutMilliseconds = value;
				}
			}

			public void OnNetworkResponse (NetworkResponse response)
			{
				// The header is validated before the payload is parsed, so a rejected or timed-out
				// gateway response reaches OnResponse as null, never as an empty reply.
				var baseResp = GatewayResponseValidator.Validate(response.header) && response.payload != null
					? ProtoInput.FromBytes<BaseResp>(response.payload, null) : null;

				if (OnResponse != null) {
					OnResponse (baseResp);
                }
			}
        }

        /// <summary>
        /// Static, so ids count up across every command instance rather than per command.
        /// </summary>
        private static int sequenceId;

        internal void Send(INetwork network, AuthTicket ticket, Action<BaseResp> onResponse)
        {
            var req = new BaseReq();
            req.id = sequenceId;
            sequenceId++;

            if (ticket != null)
            {
                req.authenticationTicket = ticket.Hash;
            }

            // Must run before the header is built, since the token id reads req.type.
            Execute(req);
            var header = new ClientServerMessageHeader ();
            DateTime now = DateTime.Now;
            // Minute, second and millisecond are joined without padding, so a Login request with
            // id 7 at 12:05:03.042 gives "Login-7-5342".
            header.tokenid = req.type + "-" + req.id + "-" + now.Minute + now.Second + now.Millisecond;  //token per request
			header.version = AppConfig.APP_VERSION;
			header.service = "userservice";
			header.supportsCompression = true;

			header.platform = Platform.Android_Enterprise;

			byte[] bytes = req.ToBytes ();
			Logger.InfoCh ("comms", "Sending user service command");

			network.Send (header, bytes, new UserServiceCommandResponseListener (onResponse));
		}

        protected abstract void Execute(BaseReq req);

        public IEnumerator ExecuteTask(Action<BaseResp> onResponse)
        {
            bool haveResponse = false;
            DateTime sendTime = DateTime.Now;

            Session.Instance.Network.Execute(this, (response) =>
            {
                haveResponse = true;

                if (Session.HasInstance
                    && Session.Instance.Network.LatencyReporter != null)
                {
                    Session.Instance.Network.LatencyReporter.Record(
                        response.type.ToString(),
                        sendTime
                    );
                }

                onResponse(response);
            });

            // Yields one frame at a time until the callback sets haveResponse; there is no timeout
            // here, so the coroutine ends only once the callback runs.
            while(!haveResponse)
            {
                yield return null;
            }
        }

	}
}
