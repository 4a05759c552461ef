/*
 * Keeps the connection to the game server and sends queued service commands in batches. A
 * coroutine started by Create polls each frame: while Disconnected it connects, and while Queueing
 * it flushes a batch when one is due, then waits in Sending for the reply. Replies are matched
 * back to queued commands by id and handed to each command. Any error response, blank reply or
 * login timeout clears the queue and disposes the network, which sets Shutdown and ends the loop.
 * GoOnline must run again to restart it, and after Dispose it refuses because the authenticator is
 * gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
    #region WolfNetwork.cs

    public class WolfNetwork : ISessionManaged, com.torvinex.network.NetworkListener
    {
        //
        // Networking
        //
        private com.torvinex.network.INetwork network;
        /// <summary>
        /// Holds the auth ticket, and flushing waits until that ticket exists. Dispose sets this to
        /// null.
        /// </summary>
        private Authenticator authenticator { get; set; }
        public NetworkLatencyReporter LatencyReporter { get; private set; }

        //
        // Status
        //
        private bool authOnConnect;
        /// <summary>
        /// Starts at DateTime.MinValue, so the minimum send delay does not hold back the first
        /// flush.
        /// </summary>
        private DateTime lastResponseTime;

        public enum WolfNetworkStatus
        {
            Disconnected,
            Connecting,
            Authenticating,
            Queueing,
            Sending,
            Shutdown
        }

        /// <summary>
        /// Stays Shutdown until Create runs; Loop keeps running only while the status is not
        /// Shutdown.
        /// </summary>
        private WolfNetworkStatus status = WolfNetworkStatus.Shutdown;

        public WolfNetworkStatus Status
        {
            get { return status; }
            private set
            {
                if (status == value) return;

                status = value;
            }
        }

        //
        // Queue
        //
        CommandQueue queue = new CommandQueue();

        //
        // Config helpers
        //
        private int batchSize
        {
            // Read from shared config on each access, so config changes apply to the next check.
            get { return Config.Shared.globals.networkBatchSize; }
        }

        private int flushInterval
        {
            get { return Config.Shared.globals.networkFlushInterval; }
        }

        private int connectInterval
        {
            get { return Config.Shared.globals.networkConnectInterval; }
        }

        private int minSendDelayAfterResponseMs
        {
            get { return Config.Shared.globals.minSendDelayAfterResponseMs; }
        }

        //
        // Impl.
        //
        DateTime nextFlushTime = DateTime.MinValue;
        /// <summary>
        /// A connect attempt waits for this time unless an RPC is queued; GoOnline sets it to now
        /// and each attempt moves it connectInterval milliseconds ahead.
        /// </summary>
        DateTime nextConnectTime = DateTime.MinValue;

        // We're up when queueing
        // We're down when disconnected

        public WolfNetwork()
        {
            this.authenticator = new Authenticator();

            if (ConfigUtils.Resolve(Config.Shared.feature.networkLatencyReporter))
            {
                this.LatencyReporter = new NetworkLatencyReporter();
            }
        }

        /// <summary>
        /// A device without a stored cinta is treated as a new village.
        /// </summary>
        public bool IsNewVillage()
        {
            return DeviceSettings.AuthCinta == null;
        }

        public void GoOnline()
        {
            Logger.InfoCh("comms", this.GetHashCode(), "Going online",
                          "Cinta:", DeviceSettings.AuthCinta,
                          "Clide:", DeviceSettings.AuthClide,
                          "LoginBy:", DeviceSettings.AuthLoginBy,
                          "GooglePlay:", WolfSocial.GetGooglePlayId(),
                          "GameCenter:", WolfSocial.GetGameCenterId(),
                          "Facebook:", WolfSocial.GetFacebookId());

            //
            // Early out if in offline mode
            //
            if (DeviceSettings.MockedComms)
            {
                Logger.InfoCh("comms", this.GetHashCode(), "Device Mode is Offline");
                return;
            }

            if( authenticator == null )
            {
                Logger.ErrorCh("comms", 9, "Authenticator has been nulled out. Was this network already disposed? why are we trying to reconnect?");
                return;
            }

            //
            // Create the network
            //
            if( Status == WolfNetworkStatus.Shutdown )
            {
                // Only a shut-down instance builds a new network and starts a new loop.
                Create();
            }

            // Setting the connect time to now lets the loop try connecting on its next frame while
            // Disconnected.
            nextConnectTime = DateTime.Now;
        }

        internal void Enqueue(WolfServiceCommand request)
        {
            queue.Enqueue(request);
        }

        /// <summary>
        /// User service calls bypass the queue and go straight out with the current auth ticket.
        /// </summary>
        internal void Execute(UserServiceCommand request, Action<com.torvinex.rpc.userservice.BaseResp> onResponse)
        {
            request.Send(network, authenticator.AuthTicket, onResponse);
        }

        internal void Execute(WolfServiceCommand request)
        {
            // HACK: This is a bit yuk
            if (status == WolfNetworkStatus.Shutdown)
            {
                // A shut-down network is brought back online before the command is queued.
                this.GoOnline();
            }

            Enqueue(request);
        }

        public bool IsOnline()
        {
            // Authenticating, Connecting and Disconnected all count as not online.
            return status == WolfNetworkStatus.Queueing || status == WolfNetworkStatus.Sending;
        }

        public com.torvinex.network.ConnectionInfo ConnectionInfo()
        {
            if (this.network == null)
                return null;

            return this.network.ConnectionInfo;
        }

        /// <summary>
        /// Only the Disconnected and Queueing states act here; the other states wait for network or
        /// auth callbacks to move them on.
        /// </summary>
        public IEnumerator Loop()
        {
            while (Status != WolfNetworkStatus.Shutdown)
            {
                switch( Status )
                {
                    case WolfNetworkStatus.Disconnected:
                        if (ShouldTryConnect())
                        {
                            TryConnect();
                        }
                        break;

                    case WolfNetworkStatus.Queueing:
                        if (ShouldFlush())
                        {
                            Flush();
                        }
                        break;
                }

                yield return null;
            }
        }

        public void FlushASAP()
        {
            // MinValue makes the time condition in ShouldFlush true at once; the other conditions
            // still apply.
            nextFlushTime = DateTime.MinValue;
        }

        protected bool ShouldTryConnect()
        {
            // A queued RPC forces an attempt without waiting for nextConnectTime.
            return queue.ContainsRPC() || DateTime.Now >= nextConnectTime;
        }

        private void TryConnect()
        {
            Logger.InfoCh("comms", this.GetHashCode(), "Connecting to ..." + network);

            nextConnectTime = DateTime.Now.AddMilliseconds(connectInterval);
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                Logger.InfoCh("comms", this.GetHashCode(), "network is not reachable");
                // An unreachable device takes the same path as a dropped connection, including the
                // disconnect dialog.
                OnNetworkDisconnected();
            }
            else
            {
                Status = WolfNetworkStatus.Connecting;
                network.Connect();
            }
        }

        /// <summary>
        /// Queued commands are dropped, not replayed, and the network is torn down.
        /// </summary>
        private void HandleError()
        {
            queue.Clear();
            Dispose();
        }

        protected bool ShouldFlush()
        {
            // A flush is due when an RPC is queued, the queue exceeds one batch or the flush time
            // has passed. It also needs enough time since the last reply and an existing ticket.
            // Example: with batchSize 10, an 11th queued command makes a flush due early, but if
            // the last reply was 200 ms ago and the minimum delay is 500 ms, it waits another 300
            // ms.
            return (queue.ContainsRPC() || queue.Count > batchSize || DateTime.Now >= nextFlushTime)
                && this.MillisecondsSinceLastResponse() >= this.minSendDelayAfterResponseMs
                && network != null
                && authenticator.AuthTicket != null;
        }

        protected void Flush()
        {
            if (status != WolfNetworkStatus.Queueing)
            {
                Logger.WarnCh("comms", this.GetHashCode(), "Unexpected flush during ", status);
            }

            // At most batchSize commands are taken; an empty batch returns while the status is
            // still Queueing.
            var requests = queue.CreateBatch(batchSize);
            if (requests.Count == 0) return;

            Status = WolfNetworkStatus.Sending;

            // A lone poll is not logged, either when sent or when answered.
            bool shouldLog = requests.Count > 1 || requests[0].type != ReqRepType.Poll;

            if (shouldLog)
            {
                var log = new StringBuilder();
                log.Append("Sending: ");

                foreach (var request in requests)
                {
                    log.Append(request.type.ToString());
                    log.Append("; ");
                }
                
                Logger.InfoCh("comms", log.ToString());
            }

            var command = new WolfBatchCommand();
            // Taken before sending, so the measured time covers the whole round trip.
            var sendTime = DateTime.Now;

            command.Send(network, authenticator.AuthTicket, requests, (response) =>
            {
                // A null reply is handled like an error response.
                if (response == null)
                {
                    App.Instance.Errors.Throw(new ErrorIncident(11, null, "BLANK RPC RESPONSE"));
                    HandleError();
                    return;
                }

                int networkTimeMs = (int)(DateTime.Now - sendTime).TotalMilliseconds;

                // First pass. Do peripheral stuff.
                //  Anything to do with time
                //  Create/mofidy
                //  analytics

                if (response.serverTime != 0L)
                {
                    ServerTime.Instance.SetCurrentTime(response.serverTime);
                }

                // Batches with several replies are timed under one shared name; a single reply is
                // timed under its own type.
                if (response.responses.Length > 1)
                {
                    if (this.LatencyReporter != null)
                    {
                        this.LatencyReporter.Record("BatchRpc", networkTimeMs);
                    }
                }
                else if (response.responses.Length > 0 && this.LatencyReporter != null)
                {
                    this.LatencyReporter.Record(response.responses[0].type.ToString(), networkTimeMs);
                }

                if (response.responses.Length > 0 && shouldLog)
                {
                    var log = new StringBuilder();
                    log.Append("Received: ");
                    log.Append(response.status.ToString());

                    foreach (var result in response.responses)
                    {
                        log.Append("; ");
                        log.Append(result.type.ToString());
                    }
                        
                    if (response.onlineNotifications.Length > 0)
                    {
                        log.Append("; notifications: ");

                        foreach (var note in response.onlineNotifications)
                        {
                            log.Append(note.type.ToString());
                            log.Append("; ");
                        }
                    }

                    log.AppendFormat("; {0}ms", networkTimeMs);

                    Logger.InfoCh("comms", log.ToString());
                }

                // Every non-OK status ends in HandleError after its message; the two reload cases
                // use a non-critical dialog.
                if (response.status != RespStatus.OK)
                {
                    if (response.status == RespStatus.PLAYING_ON_ANOTHER_DEVICE ||
                        response.errorCode == 1033)
                    {
                        App.Instance.Errors.ThrowNonCritical(Lang.Tran("logged-in-another", "You have logged in on another device. Please reload."), Lang.Tran("logged-in-another-reload", "Reload"));
                    }
                    else if (response.status == RespStatus.RELOAD)
                    {
                        App.Instance.Errors.ThrowNonCritical(Lang.Tran("server-reload", "We have improved the game please reload."), Lang.Tran("server-reload", "Reload"));
                    }
                    else
                    {
                        // A zero error code falls back to 11, the same code used for a blank
                        // reply.
                        int errorCode = response.errorCode != 0 ? response.errorCode : 11;

                        App.Instance.Errors.Throw(new ErrorIncident(errorCode, null, 
                            "RPC ERROR: " + response.errorMessage));
                    }

                    HandleError();
                    return;
                }

                // Status is NOT error at this point

                nextFlushTime = DateTime.Now.AddMilliseconds(flushInterval);
                // Only an OK reply gets here, so only it sets the next timed flush and records the
                // reply time used by the minimum send delay.
                lastResponseTime = DateTime.UtcNow;

                // Second pass. Operation on models
                //  actions
                //  results
                //  mods

                foreach( WolfServiceResp res in response.responses )
                {
                    // Confirmed looks up the queued command by the reply id; an id without a
                    // command is logged and skipped.
                    WolfServiceCommand req = queue.Confirmed(res.id);

                    if (req == null)
                    {
                        Logger.ErrorCh("comms", 9, "Could not find command mapped to " + res.id);
                        continue;
                    }

                    req.HandleResponse(res);
                }


                // Status is changed back only if it is still Sending, so a state set while
                // handling the replies, such as Shutdown or Disconnected, is kept.
                if (Status == WolfNetworkStatus.Sending)
                {
                    Status = WolfNetworkStatus.Queueing;
                }
            });
        }

        public double MillisecondsSinceLastResponse()
        {
            return (DateTime.UtcNow - this.lastResponseTime).TotalMilliseconds;
        }


        // ISessionManaged

        public void Create()
        {
            // The status is set directly, so the loop started below begins in Disconnected and
            // connects when due.
            status = WolfNetworkStatus.Disconnected;
            network = com.torvinex.network.SANetwork.Create(AppConfig.Selected().networkConfig);
            network.NetworkListener = this;
            network.OnPushMessageReceived += this.NetworkOnOnPushMessageReceived;

            Logger.InfoCh("comms", this.GetHashCode(), "Network created " + JsonWriter.Serialize(AppConfig.Selected().networkConfig));

            Session.Instance.StartCoroutine(Loop());
        }

        private void NetworkOnOnPushMessageReceived(com.torvinex.network.NetworkResponse networkResponse)
        {
            // Only a push with the ERROR token raises an incident; any other push is logged.
            if (networkResponse.header.tokenid == "ERROR")
            {
                var incident = new ErrorIncident(
                    10,
                    Lang.Tran("gateway-response-error", "Gateway response error."),
                    networkResponse.header.status.ToString());

                App.Instance.Errors.Throw(incident);
            }
            else
            {
                //
                // If we see this, check if we need to implement handling
                // In the past we have done things on GW -> push with tokenid
                // sent along.
                //
                Logger.WarnCh("comms", "Unexpected push notification received", networkResponse.header.tokenid);
            }
        }

        public void Update()
        {
            if (this.LatencyReporter != null)
            {
                this.LatencyReporter.Update();
            }
        }

        public void Dispose()
        {
            if (network != null)
            {
                // The field is cleared before teardown, so callbacks raised during it, such as
                // OnNetworkDisconnected, see no network and do nothing.
                var copy = network;
                network = null;

                // A failed teardown is only logged, so the state below is still reset.
                try
                {
                    copy.OnPushMessageReceived -= this.NetworkOnOnPushMessageReceived;
                    copy.FlushCallsBlocking(5.0f);
                    copy.Disconnect();
                    copy.Dispose();

                    Logger.InfoCh("comms", this.GetHashCode(), "Network stopped");
                }
                catch (Exception e)
                {
                    Logger.WarnCh("comms", this.GetHashCode(), "Network not cleanly stopped", e);
                }
            }

            authenticator = null;

            // Shutdown ends Loop, and GoOnline will not restart it because the authenticator is
            // now null.
            Status = WolfNetworkStatus.Shutdown;
        }

        public void Resume()
        {
            if (network != null)
            {
                network.Resume();
            }
        }

        public void Pause()
        {
            if (network != null)
            {
                // If we're in the middle of queueing something,
                // flush here just to be safe. We do not need to
                // wait because not going full shutdown.
                if (status == WolfNetworkStatus.Queueing && queue.Count > 0)
                {
                    Flush();
                }

                // Blocks with a limit of 5.0 so outstanding calls can finish before pausing.
                network.FlushCallsBlocking(5.0f);
                network.Pause();
            }
        }

        public void StopForDestroy()
        {
            // Unlike Pause, nothing is flushed or waited for.
            if (network != null)
            {
                network.Pause();  // don't disconnect
            }
        }

        public void Purge()
        {
            // Drops queued commands without touching the connection or status.
            queue.Clear();
        }

        public void OnNetworkConnected()
        {
            // Only a pending connect moves to Queueing. The first connect after Create does not
            // authenticate until Auth is called.
            if (status == WolfNetworkStatus.Connecting)
            {
                Status = WolfNetworkStatus.Queueing;
            }

            if (authOnConnect)
            {
                Auth();
            }
        }

        public void Auth()
        {
            // Remembered so OnNetworkConnected repeats authentication after a reconnect.
            this.authOnConnect = true;

            // Flushing stops while Authenticating, because the loop acts only in Queueing.
            Status = WolfNetworkStatus.Authenticating;

            authenticator.DoAuth(network, (authStatus) =>
            {
                Logger.InfoCh("comms", GetHashCode(), "Auth Response", authStatus);

                if (authStatus == AuthResponseStatus.Ok)
                {
                    Status = WolfNetworkStatus.Queueing;
                }
                else
                {
                    // Any failed auth sets Shutdown, which stops the loop, and disconnects.
                    Status = WolfNetworkStatus.Shutdown;
                    network.Disconnect();
                    // A login that got no answer ends in the error dialog, as a batch without a
                    // response does, rather than leaving the login waiting.
                    if (authStatus == AuthResponseStatus.Timeout)
                    {
                        App.Instance.Errors.Throw(new ErrorIncident(11, null, "LOGIN TIMED OUT"));
                        HandleError();
                    }
                }
            });
        }

        public void OnNetworkDisconnected()
        {
            // Ignored after Dispose, when the network field is already null.
            if (network != null)
            {
                UnityEngine.Debug.Log("OnNetworkDisconnected");

                Status = WolfNetworkStatus.Disconnected;
                // The queue decides what happens to commands that were in flight, and Disconnected
                // lets the loop reconnect.
                queue.HandleDisconnect();

                var evtId = "comms.disconnect";
                var eventDictionary = new Dictionary<string, string>();
                eventDictionary.Add("app_funnel_page", UnityEngine.Application.internetReachability.ToString());
                Analytics.TrackEvent(evtId, eventDictionary);

                App.Instance.Errors.ThrowNonCritical(
                    Lang.Tran("dialog-disconnected", "Could not connect to server. Please check your internet connection."), null );
            }
        }

        public void AddLogFields(IDictionary<string, string> fields)
        {
            // Queue fields are added only when commands are waiting.
            if (queue.Count > 0)
            {
                fields.Add("networkQueueLength", queue.Count.ToString());
                fields.Add("networkQueueCommands", queue.GetForLog());
            }

            if (DeviceSettings.AuthUsername != null)
            {
                fields.Add("networkUsername", DeviceSettings.AuthUsername);
            }
        }
    }
    #endregion
}
