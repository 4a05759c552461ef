/*
 * Connect starts a background thread that tries the host and, on success, starts a read thread and
 * writes any calls already queued. Send records a Call under its token id and writes it if a
 * stream exists. The read thread hands each frame to Received, which either completes a Call or
 * raises a push. Pump, run each frame, expires overdue calls and runs the queued callbacks. The
 * fields shared across threads are guarded by sync, and the generation number lets a connect or
 * read thread from an older connection see that it has been superseded and stay silent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using com.torvinex.network.proto;
using raksha;
using Raksha.Common;

namespace com.torvinex.network
{
    /// <summary>
    /// TCP client for the game gateway (wrapped in SslStream when the configuration asks). Each
    /// message, both ways, is framed as [4-byte big-endian header length][header bytes]
    /// [4-byte big-endian payload length][payload bytes], the header being a raksha
    /// ClientServerMessageHeader. A response is matched to its listener by the header's token id;
    /// a server message with an unknown token id is a push. Socket work runs on background
    /// threads; every callback is queued and delivered by Pump, which NetworkDispatcher calls each
    /// frame. A failed connect is retried retryCount times, retryWaitTime seconds apart.
    /// </summary>
    public class SANetwork : INetwork
    {
        /// <summary>
        /// One sent message waiting for its response. The frame is built once in Send, so it can go
        /// out later, once a connection exists.
        /// </summary>
        private class Call
        {
            public ClientServerMessageHeader header;
            public byte[] frame;
            public INetworkResponseListener listener;
            public DateTime deadline;
            /// <summary>
            /// Set under sync when WritePending takes the call, so each call is written at most
            /// once. Calls sent before a connection exists stay false until the connect thread
            /// writes them.
            /// </summary>
            public bool written;
        }

        private readonly NetworkConfiguration config;
        private readonly object sync = new object();
        /// <summary>
        /// Keyed by token id, with a null token stored as the empty string. A second Send with the
        /// same token replaces the first call, and that first listener then never hears back.
        /// </summary>
        private readonly Dictionary<string, Call> calls = new Dictionary<string, Call>();
        /// <summary>
        /// Filled from any thread; drained only by Pump, so every listener and event runs on the
        /// Unity thread.
        /// </summary>
        private readonly ConcurrentQueue<Action> callbacks = new ConcurrentQueue<Action>();
        /// <summary>
        /// One instance, updated in place and returned by ConnectionInfo each time.
        /// </summary>
        private readonly ConnectionInfo info = new ConnectionInfo();
        private TcpClient client;
        private Stream stream;
        /// <summary>Bumped on every connect and disconnect, so a stale thread's events are dropped.</summary>
        private int generation;
        /// <summary>
        /// Stops a second connect thread from starting while one is still trying.
        /// </summary>
        private bool connecting;
        /// <summary>
        /// MinValue means not paused.
        /// </summary>
        private DateTime pausedAt = DateTime.MinValue;
        private bool disposed;

        public NetworkListener NetworkListener { get; set; }
        public event Action<NetworkResponse> OnPushMessageReceived;

        public static INetwork Create(NetworkConfiguration config)
        {
            return new SANetwork(config);
        }

        public SANetwork(NetworkConfiguration config)
        {
            this.config = config;
            info.host = config.host;
            info.port = config.port;
            info.useSsl = config.useSsl;
            // From here the dispatcher pumps this instance every frame until Dispose unregisters
            // it.
            NetworkDispatcher.Register(this);
        }

        public bool IsConnected
        {
            get { lock (sync) { return stream != null; } }
        }

        public ConnectionInfo ConnectionInfo
        {
            get
            {
                lock (sync)
                {
                    info.connected = stream != null;
                    info.pendingCalls = calls.Count;
                    // Returns the shared object, not a snapshot, so its connected and pendingCalls
                    // values are those of the last read.
                    return info;
                }
            }
        }

        public override string ToString()
        {
            return config.host + ":" + config.port;
        }

        public void Connect()
        {
            int gen;
            lock (sync)
            {
                // Connect does nothing when disposed, already trying or already connected.
                if (disposed || connecting || stream != null) return;
                connecting = true;
                gen = ++generation;
            }
            var thread = new Thread(() => ConnectLoop(gen)) { IsBackground = true, Name = "SANetwork connect" };
            thread.Start();
        }

        private void ConnectLoop(int gen)
        {
            // There are retryCount + 1 attempts, and at least one. For example, with retryCount 2
            // and retryWaitTime 5 there are three attempts, with 5 s of sleep before the second
            // and the third.
            for (int attempt = 0; attempt <= Math.Max(0, config.retryCount); attempt++)
            {
                if (attempt > 0) Thread.Sleep(Math.Max(0, config.retryWaitTime) * 1000);
                // A Disconnect during the sleep bumps generation, so this thread quits without
                // touching any state.
                if (gen != generation) return;
                TcpClient tcp = null;
                try
                {
                    tcp = new TcpClient { NoDelay = true };
                    // The wait is config.connectTimeout milliseconds. The TimeoutException lands
                    // in the catch below and counts as one failed attempt.
                    if (!tcp.ConnectAsync(config.host, config.port).Wait(config.connectTimeout))
                    {
                        throw new TimeoutException("connect timed out");
                    }
                    Stream s = tcp.GetStream();
                    if (config.useSsl)
                    {
                        var ssl = new SslStream(s, false);
                        // With no validation callback given, the server certificate is checked by
                        // SslStream's default rules against config.host.
                        ssl.AuthenticateAsClient(config.host);
                        s = ssl;
                    }
                    lock (sync)
                    {
                        connecting = false;
                        // If Disconnect or Dispose ran while this thread was connecting, the new
                        // socket is closed and never published. connecting is cleared first either
                        // way.
                        if (gen != generation || disposed)
                        {
                            tcp.Close();
                            return;
                        }
                        client = tcp;
                        stream = s;
                        info.connectedSince = DateTime.UtcNow;
                    }
                    Log(0, "connected to " + this);
                    // The reader gets this stream and gen, so a later failure on it can only tear
                    // down this connection, not a newer one.
                    new Thread(() => ReadLoop(gen, s)) { IsBackground = true, Name = "SANetwork read" }.Start();
                    // Sends the calls that were queued while no stream existed.
                    WritePending();
                    callbacks.Enqueue(() => { if (NetworkListener != null) NetworkListener.OnNetworkConnected(); });
                    return;
                }
                catch (Exception e)
                {
                    if (tcp != null) tcp.Close();
                    Log(1, "connect attempt " + (attempt + 1) + " to " + this + " failed: " + e.Message);
                }
            }
            // Every attempt failed. The listener is told OnNetworkDisconnected even though no
            // connection was ever made, unless a newer Connect or Disconnect has taken over.
            lock (sync)
            {
                if (gen != generation) return;
                connecting = false;
            }
            callbacks.Enqueue(() => { if (NetworkListener != null) NetworkListener.OnNetworkDisconnected(); });
        }

        /// <summary>Closes the connection without telling the listener; calls in flight are dropped.</summary>
        public void Disconnect()
        {
            lock (sync)
            {
                // Bumping generation makes the running connect or read thread drop its later
                // events. The cleared calls get neither a response nor a timeout.
                generation++;
                connecting = false;
                CloseLocked();
                calls.Clear();
            }
        }

        /// <summary>
        /// Callers must hold sync.
        /// </summary>
        private void CloseLocked()
        {
            if (stream != null) stream.Dispose();
            if (client != null) client.Close();
            stream = null;
            client = null;
        }

        /// <summary>The connection dropped under us: calls in flight are dropped and the listener told.</summary>
        private void Lost(int gen, string reason)
        {
            lock (sync)
            {
                // Only the first report for a connection acts. A second report, for example from
                // both the writer and the reader, finds generation already bumped.
                if (gen != generation) return;
                generation++;
                CloseLocked();
                calls.Clear();
            }
            Log(1, "connection lost: " + reason);
            callbacks.Enqueue(() => { if (NetworkListener != null) NetworkListener.OnNetworkDisconnected(); });
        }

        public void Send(ClientServerMessageHeader header, byte[] payload, INetworkResponseListener listener)
        {
            // With no listener, or a timeout of 0 or less, the deadline is 30000 ms away. For
            // example, TimeoutMilliseconds 0 gives a timeout 30 s after Send.
            var call = new Call
            {
                header = header,
                frame = Frame(header.ToBytes(), payload ?? new byte[0]),
                listener = listener,
                deadline = DateTime.UtcNow.AddMilliseconds(listener != null && listener.TimeoutMilliseconds > 0 ? listener.TimeoutMilliseconds : 30000)
            };
            lock (sync)
            {
                calls[header.tokenid ?? string.Empty] = call;
            }
            // Goes out now if connected; otherwise it waits for the connect thread's WritePending.
            WritePending();
        }

        /// <summary>Writes every call not yet written, once there is a connection.</summary>
        private void WritePending()
        {
            Stream s;
            List<Call> toWrite = new List<Call>();
            int gen;
            lock (sync)
            {
                s = stream;
                gen = generation;
                if (s == null) return;
                foreach (var call in calls.Values)
                {
                    if (!call.written)
                    {
                        // Marked under sync but written outside it, so a concurrent WritePending
                        // cannot pick the same call up again.
                        call.written = true;
                        toWrite.Add(call);
                    }
                }
            }
            try
            {
                // Locking the stream keeps frames from Send and from the connect thread from
                // interleaving on the wire.
                lock (s)
                {
                    foreach (var call in toWrite)
                    {
                        s.Write(call.frame, 0, call.frame.Length);
                        Interlocked.Add(ref info.bytesSent, call.frame.Length);
                    }
                    s.Flush();
                }
            }
            catch (Exception e)
            {
                // A failed write counts as a lost connection. The calls just marked as written are
                // dropped with the rest.
                Lost(gen, e.Message);
            }
        }

        /// <summary>One framed message: both blocks with their lengths.</summary>
        public static byte[] Frame(byte[] header, byte[] payload)
        {
            // For a 10-byte header and a 3-byte payload the frame is 21 bytes. The header length
            // goes at 0, the header at 4 to 13, the payload length at 14 and the payload at 18 to
            // 20.
            var frame = new byte[8 + header.Length + payload.Length];
            BigEndian.PutInt(frame, 0, header.Length);
            Array.Copy(header, 0, frame, 4, header.Length);
            BigEndian.PutInt(frame, 4 + header.Length, payload.Length);
            Array.Copy(payload, 0, frame, 8 + header.Length, payload.Length);
            return frame;
        }

        /// <summary>Reads one length-prefixed block; null at a clean end of stream.</summary>
        public static byte[] ReadBlock(Stream s)
        {
            var len = ReadExactly(s, 4);
            if (len == null) return null;
            int length = BigEndian.GetInt(len, 0);
            // Negative lengths and lengths over 64 MiB throw. ReadLoop catches this and reports
            // the connection as lost.
            if (length < 0 || length > 64 * 1024 * 1024) throw new IOException("bad frame length " + length);
            // A zero length gives an empty array rather than null, so an empty payload is not
            // mistaken for the end of the stream.
            return length == 0 ? new byte[0] : ReadExactly(s, length);
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buffer, read, count - read);
                // An end of stream part-way through a block also gives null, so a cut-off frame is
                // handled like a close.
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        private void ReadLoop(int gen, Stream s)
        {
            try
            {
                while (true)
                {
                    var headerBytes = ReadBlock(s);
                    // If the header is null the payload is not read. A null in either place ends
                    // the loop as a close by the server.
                    var payload = headerBytes == null ? null : ReadBlock(s);
                    if (payload == null)
                    {
                        Lost(gen, "closed by server");
                        return;
                    }
                    // Counts both 4-byte prefixes plus the bytes as they arrived on the wire,
                    // before any decompression.
                    Interlocked.Add(ref info.bytesReceived, 8 + headerBytes.Length + payload.Length);
                    var header = ProtoInput.FromBytes<ClientServerMessageHeader>(headerBytes, null);
                    if (header.compressed)
                    {
                        // Only the payload is gzip-decoded; the header is never compressed.
                        payload = Decompress(payload);
                    }
                    Received(gen, new NetworkResponse(header, payload));
                }
            }
            catch (Exception e)
            {
                Lost(gen, e.Message);
            }
        }

        private static byte[] Decompress(byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        private void Received(int gen, NetworkResponse response)
        {
            Call call;
            lock (sync)
            {
                // Frames from a superseded connection are dropped.
                if (gen != generation) return;
                string token = response.header.tokenid ?? string.Empty;
                if (calls.TryGetValue(token, out call))
                {
                    // The call is removed on its first response, so a second frame with the same
                    // token arrives as a push.
                    calls.Remove(token);
                }
            }
            if (call != null)
            {
                // A call sent without a listener has its response discarded.
                if (call.listener != null)
                {
                    callbacks.Enqueue(() => call.listener.OnNetworkResponse(response));
                }
            }
            else
            {
                callbacks.Enqueue(() => { if (OnPushMessageReceived != null) OnPushMessageReceived(response); });
            }
        }

        /// <summary>Times out overdue calls and runs the queued callbacks; called once a frame on the Unity thread.</summary>
        internal void Pump()
        {
            // While paused no call expires, but the queued callbacks still run.
            if (pausedAt == DateTime.MinValue)
            {
                var now = DateTime.UtcNow;
                List<Call> expired = null;
                lock (sync)
                {
                    foreach (var pair in calls)
                    {
                        if (pair.Value.deadline <= now)
                        {
                            (expired ?? (expired = new List<Call>())).Add(pair.Value);
                        }
                    }
                    if (expired != null)
                    {
                        // Removed under the lock before the timeout callbacks are queued, so a
                        // response that arrives late for that token is raised as a push.
                        foreach (var call in expired) calls.Remove(call.header.tokenid ?? string.Empty);
                    }
                }
                if (expired != null)
                {
                    foreach (var call in expired)
                    {
                        Log(1, "call timed out: " + call.header.tokenid);
                        // The listener gets a made-up header with the call's token and service,
                        // status TIMEOUT and a null payload.
                        var header = new ClientServerMessageHeader { tokenid = call.header.tokenid, service = call.header.service, status = HeaderStatus.TIMEOUT };
                        var listener = call.listener;
                        if (listener != null) callbacks.Enqueue(() => listener.OnNetworkResponse(new NetworkResponse(header, null)));
                    }
                }
            }

            Action callback;
            while (callbacks.TryDequeue(out callback))
            {
                // Each callback is run on its own, so one that throws is logged and the rest still
                // run this frame.
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("network callback failed: " + e);
                }
            }
        }

        /// <summary>
        /// Blocks the caller, pumping every 10 ms, until no calls are pending, the stream is gone
        /// or the time is up. Callbacks run inside this loop. With seconds 0 it pumps once and
        /// returns.
        /// </summary>
        public void FlushCallsBlocking(float seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                Pump();
                lock (sync)
                {
                    if (calls.Count == 0 || stream == null) return;
                }
                if (DateTime.UtcNow >= until) return;
                Thread.Sleep(10);
            }
        }

        /// <summary>Stops timeouts while the app is in the background; the connection stays open.</summary>
        public void Pause()
        {
            // Repeated Pause calls keep the first time.
            if (pausedAt == DateTime.MinValue) pausedAt = DateTime.UtcNow;
        }

        /// <summary>Moves every deadline on by the time spent paused.</summary>
        public void Resume()
        {
            if (pausedAt == DateTime.MinValue) return;
            // For example, after 40 s paused, a call that was due 5 s later becomes due 45 s after
            // Resume.
            var paused = DateTime.UtcNow - pausedAt;
            pausedAt = DateTime.MinValue;
            lock (sync)
            {
                foreach (var call in calls.Values) call.deadline += paused;
            }
        }

        public void Dispose()
        {
            // Disconnect comes first, then disposed is set, so a later Connect returns at once. A
            // connect thread still running sees disposed and closes its socket.
            Disconnect();
            lock (sync)
            {
                disposed = true;
            }
            NetworkDispatcher.Unregister(this);
        }

        /// <summary>Logs through the configured logger, from the Unity thread.</summary>
        private void Log(int level, string message)
        {
            // Log lines go through the callback queue, so they come out on the next Pump, in order
            // with the other callbacks. Level 0 is Info, 1 is Warn and any other level is Error.
            var logger = config.logger;
            if (logger == null) return;
            callbacks.Enqueue(() =>
            {
                if (level == 0) logger.Info(message);
                else if (level == 1) logger.Warn(message);
                else logger.Error(message);
            });
        }
    }
}
