/*
 * Tests the game's command queue and its batch round trip over TCP, with the test playing the
 * gateway on the loopback address. TestGateway accepts the game's single connection. It reads each
 * length-prefixed header and batch, and writes replies in the same framing, optionally gzipped or
 * split into small writes. CommsTests starts a fresh profile, zeroes the network delays and points
 * the local environment at the gateway's port. Online() then connects and installs an auth ticket
 * before each round trip. The tests check batching and confirmation order, resending after a
 * dropped connection, split and gzipped frames, notification ordering and de-duplication, and
 * timeouts with paused time.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using com.torvinex.main.userservice;
using com.torvinex.network;
using com.torvinex.network.proto;
using com.torvinex.wolf.commands;
using comms;
using raksha;
using UnityEngine;
using Xunit;
using Status = comms.WolfNetwork.WolfNetworkStatus;

namespace Tests
{
    /// <summary>A gateway played by the test on 127.0.0.1: it reads each framed batch and answers as the test says.</summary>
    sealed class TestGateway : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which Port reports once the listener
        /// has started.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// The game's one connection, accepted on the first Receive and reused until Drop or
        /// Dispose closes it.
        /// </summary>
        TcpClient client;

        public TestGateway()
        {
            listener.Start();
        }

        public int Port
        {
            // Valid only after Start, because the listener takes its port at that point.
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Reads one frame part: a 4-byte big-endian length, then exactly that many bytes;
        /// ReadExactly throws if the stream ends first.
        /// </summary>
        static byte[] Block(Stream s)
        {
            var length = new byte[4];
            s.ReadExactly(length);
            var block = new byte[BinaryPrimitives.ReadInt32BigEndian(length)];
            s.ReadExactly(block);
            return block;
        }

        /// <summary>The next batch the game sends (taking its connection first if new), running frames meanwhile.</summary>
        public KeyValuePair<ClientServerMessageHeader, WolfServiceBatchReq> Receive()
        {
            // Accepting and reading block, so they run on a worker while WaitFor runs game frames
            // that let the game connect and send.
            var task = Task.Run(() =>
            {
                // Accepts only when there is no connection yet, so after Drop the game's
                // reconnection is taken here.
                if (client == null) client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var s = client.GetStream();
                // A call is two blocks, the message header and then the batch; only the batch is
                // parsed against Config.Root.
                var header = ProtoInput.FromBytes<ClientServerMessageHeader>(Block(s), null);
                return KeyValuePair.Create(header, ProtoInput.FromBytes<WolfServiceBatchReq>(Block(s), Config.Root));
            });
            // Fails the test if no batch arrives while waiting; Result below then returns the pair
            // or rethrows the worker's exception.
            Assert.True(GameServerProcess.WaitFor(() => task.IsCompleted, 10, true));
            return task.Result;
        }

        /// <summary>Answers the call with resp (gzipped if asked), the frame written chunk bytes at a time.</summary>
        public void Reply(ClientServerMessageHeader call, WolfServiceBatchResp resp, int chunk = int.MaxValue, bool gzip = false)
        {
            var payload = resp.ToBytes();
            if (gzip)
            {
                var packed = new MemoryStream();
                // The using block disposes the gzip stream, which writes its trailer before
                // ToArray copies the bytes.
                using (var zip = new GZipStream(packed, CompressionLevel.Fastest)) zip.Write(payload);
                payload = packed.ToArray();
            }
            // The reply echoes the call's tokenid and service so the game can match it to the
            // request, and flags whether the payload is compressed.
            var header = new ClientServerMessageHeader { tokenid = call.tokenid, service = call.service, compressed = gzip }.ToBytes();
            // Frame layout: header length, header, payload length, payload. A 10-byte header with
            // a 20-byte payload gives 38 bytes, with the payload length at offset 14 and the
            // payload at 18.
            var frame = new byte[8 + header.Length + payload.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, header.Length);
            header.CopyTo(frame, 4);
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4 + header.Length), payload.Length);
            payload.CopyTo(frame, 8 + header.Length);
            var s = client.GetStream();
            // Writes the frame chunk bytes at a time: 38 bytes in chunks of 3 takes 13 writes, the
            // last one 2 bytes. With int.MaxValue the whole frame goes in one write.
            for (int i = 0; i < frame.Length; i += chunk)
            {
                s.Write(frame, i, Math.Min(chunk, frame.Length - i));
                s.Flush();
                // The pause between chunks lets the game's reads see the frame in pieces; a
                // single-write reply skips it.
                if (chunk < frame.Length) Thread.Sleep(1);
            }
        }

        /// <summary>Closes the connection, as a lost network would.</summary>
        public void Drop()
        {
            client.Close();
            // Clearing the client makes the next Receive accept the game's new connection.
            client = null;
        }

        public void Dispose()
        {
            if (client != null) client.Close();
            listener.Stop();
        }
    }

    /// <summary>The command queue and the batch round trip under WolfNetwork, against a gateway the test plays.</summary>
    [Collection("Engine")]
    public class CommsTests : IDisposable
    {
        /// <summary>
        /// A new gateway per test, so each test gets its own listening port.
        /// </summary>
        readonly TestGateway gateway = new TestGateway();
        readonly UserProfile profile;
        readonly int localPort;

        /// <summary>
        /// The config is set to batches of up to 10 with no flush, connect or post-response delays,
        /// so sends happen within the next frames. PlayOnlineAt returns the local port that Dispose
        /// restores.
        /// </summary>
        public CommsTests()
        {
            profile = Fresh.Start();
            var globals = Config.Shared.globals;
            globals.networkBatchSize = 10;
            globals.networkFlushInterval = 0;
            globals.networkConnectInterval = 0;
            globals.minSendDelayAfterResponseMs = 0;
            localPort = GameServerProcess.PlayOnlineAt(gateway.Port);
            // A disconnect raises a dialog; here it must not restart the app under the test.
            App.Instance.Errors.RestartOnError = false;
        }

        public void Dispose()
        {
            // The network is disposed before the gateway, so its connection closes before the
            // listener stops.
            Session.Instance.Network.Dispose();
            gateway.Dispose();
            // Clears the ServerTime singleton by reflection, so an offset set by one test does not
            // carry into the next.
            typeof(ServerTime).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AppConfig.envConfigs["local"].networkConfig.port = localPort;
            DeviceSettings.MockedComms = true;
            EngineHost.Reset();
        }

        /// <summary>Connects to the gateway and hands the authenticator a ticket, as a finished login leaves it.</summary>
        static WolfNetwork Online()
        {
            // Waits for Queueing, then sets the authenticator's ticket by reflection; every later
            // batch carries "ticket" as its authentication ticket.
            var net = Session.Instance.Network;
            net.GoOnline();
            Assert.True(GameServerProcess.WaitFor(() => net.Status == Status.Queueing, 10, true));
            var auth = typeof(WolfNetwork).GetProperty("authenticator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
            auth.GetType().GetProperty("AuthTicket").SetValue(auth, new AuthTicket { Hash = "ticket" });
            return net;
        }

        /// <summary>An OK answer to every request of the batch, with the notifications given.</summary>
        static WolfServiceBatchResp Ok(WolfServiceBatchReq batch, params NotificationTO[] notes)
        {
            // One response per request, echoing its id and type, which is enough for the queue to
            // match each answer to its command.
            return new WolfServiceBatchResp
            {
                responses = batch.requests.Select(r => new WolfServiceResp { id = r.id, type = r.type }).ToArray(),
                onlineNotifications = notes
            };
        }

        static long NowMs()
        {
            return DateUtils.DateTimeToUnixMSTimestamp(DateTime.UtcNow);
        }

        /// <summary>
        /// The queue holds three commands; a batch size of 1, 2 or 5 takes 1, 2 or 3 of them,
        /// oldest first.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(5)]
        public void BatchTakesTheOldestUpToItsSizeAndConfirmsEachSentIdOnce(int size)
        {
            var queue = new CommandQueue();
            queue.Enqueue(new FetchVillageLayoutCommand());
            queue.Enqueue(new GetOnlineStatusCommand());
            queue.Enqueue(new FetchVillageLayoutCommand());
            // ContainsRPC is true here, stays true after taking one command, and is false after
            // taking two or three, so only GetOnlineStatus counts among the commands left behind.
            Assert.True(queue.ContainsRPC());

            var batch = queue.CreateBatch(size);
            int taken = Math.Min(size, 3);
            var order = new[] { ReqRepType.FetchVillageLayout, ReqRepType.OnlineStatus, ReqRepType.FetchVillageLayout };
            Assert.Equal(order.Take(taken), batch.Select(r => r.type));
            Assert.Equal(3 - taken, queue.Count);
            // The RPC left with the batch unless only the first command did.
            Assert.Equal(taken == 1, queue.ContainsRPC());
            if (taken < 3) Assert.Null(queue.Confirmed(batch[taken - 1].id + 1)); // queued, not sent

            // The second batch takes up to size more; with size 1 one command stays queued and is
            // never confirmed here.
            batch.AddRange(queue.CreateBatch(size));
            // Confirming newest first shows that any sent id can be confirmed in any order: the
            // first time it returns the request, a second time null.
            foreach (var req in Enumerable.Reverse(batch))
            {
                Assert.Equal(req.type, queue.Confirmed(req.id).type);
                Assert.Null(queue.Confirmed(req.id));
            }
        }

        [Fact]
        public void DroppedConnectionEndsWaitedCommandsOfflineAndSendsTheOthersFirstAfterReconnect()
        {
            var net = Online();
            // The two AttackMe commands are only queued, while the FetchVillageLayout is executed
            // with an offline callback.
            AttackMeCommand.CreateAndEnqueue();
            bool sentOffline = false, queuedOffline = false, answered = false;
            new FetchVillageLayoutCommand().Execute(resp => answered = true, () => sentOffline = true);
            AttackMeCommand.CreateAndEnqueue();
            var first = gateway.Receive().Value.requests;
            // All three go out in one batch, in the order they were queued.
            Assert.Equal(new[] { ReqRepType.AttackMe, ReqRepType.FetchVillageLayout, ReqRepType.AttackMe }, first.Select(r => r.type));
            // Queued while the batch is out.
            new FetchVillageLayoutCommand().Execute(resp => answered = true, () => queuedOffline = true);
            AttackMeCommand.CreateAndEnqueue();

            gateway.Drop();
            // Both waited commands end through their offline callbacks, the sent one and the one
            // only queued.
            Assert.True(GameServerProcess.WaitFor(() => sentOffline && queuedOffline, 10, true));
            var second = gateway.Receive();
            // After reconnecting, the two AttackMe requests from the lost batch go first under
            // their original ids.
            Assert.Equal(new[] { first[0].id, first[2].id }, second.Value.requests.Take(2).Select(r => r.id));
            Assert.Equal(3, second.Value.requests.Length);
            // The third request is the AttackMe queued during the outage, with a newer id.
            Assert.True(second.Value.requests[2].id > first[2].id);
            gateway.Reply(second.Key, Ok(second.Value));
            Assert.True(GameServerProcess.WaitFor(() => net.Status == Status.Queueing, 10, true));
            // Neither FetchVillageLayout gets an answer, even after the resent batch is
            // acknowledged.
            Assert.False(answered);
        }

        /// <summary>
        /// Cases: one byte per write unzipped, three bytes per write gzipped, and the whole frame
        /// at once gzipped.
        /// </summary>
        [Theory]
        [InlineData(1, false)]
        [InlineData(3, true)]
        [InlineData(int.MaxValue, true)]
        public void FrameSplitAcrossReadsReachesItsCommandAndSetsServerTime(int chunk, bool gzip)
        {
            var net = Online();
            WolfServiceResp got = null;
            new FetchVillageLayoutCommand { clide = "c" }.Execute(resp => got = resp, null);
            var batch = gateway.Receive();
            Assert.Equal("c", batch.Value.requests[0].fetchVillageLayout.clide);
            Assert.Equal("ticket", batch.Value.authenticationTicket);

            var resp = Ok(batch.Value);
            // The server time is set an hour ahead of the test's clock.
            resp.serverTime = NowMs() + 3600000;
            gateway.Reply(batch.Key, resp, chunk, gzip);
            Assert.True(GameServerProcess.WaitFor(() => got != null, 10, true));
            Assert.Equal(ReqRepType.FetchVillageLayout, got.type);
            // The offset is just under an hour, as the client's clock has moved on since NowMs was
            // read; the range allows 10 s of that drift.
            Assert.InRange(ServerTime.Instance.serverTimeMsOffset, 3590000, 3600000);
            Assert.Equal(Status.Queueing, net.Status);
        }

        static NotificationTO Shield(string id, long timestamp, long expiry)
        {
            return new NotificationTO { id = id, type = NotificationType.ShieldChanged, timestamp = timestamp, shieldChanged = new ShieldChangeTO { shieldExpiry = expiry } };
        }

        [Fact]
        public void NotificationsInABatchChangeTheProfileOldestFirstAndEachIdOnce()
        {
            Online();
            long now = NowMs();
            var reward = new NotificationTO { id = "n-reward", type = NotificationType.Reward, timestamp = now, reward = new RewardTO { id = "gift", claimed = true } };
            // The earlier shield has an older timestamp and a one-hour expiry; in the reply it is
            // listed after the two-hour one.
            var earlier = Shield("n-early", now - 1000, now + 3600000);
            int answers = 0;
            new FetchVillageLayoutCommand().Execute(resp => answers++, null);
            var batch = gateway.Receive();
            gateway.Reply(batch.Key, Ok(batch.Value, Shield("n-late", now, now + 7200000), earlier, reward));
            Assert.True(GameServerProcess.WaitFor(() => answers == 1, 10, true));

            // The two-hour expiry wins although its notification was listed first, because
            // notifications apply oldest timestamp first.
            Assert.Equal(DateUtils.UnixTimeStampToDateTime(now + 7200000), profile.Records.ShieldExpiryTime);
            Assert.Equal("gift", Assert.Single(profile.Records.RecentRewards).id);

            // Sent again with the next answer: already seen, so nothing changes.
            new FetchVillageLayoutCommand().Execute(resp => answers++, null);
            // The second reply repeats two ids already applied; the expiry and the single reward
            // show that neither ran again.
            batch = gateway.Receive();
            gateway.Reply(batch.Key, Ok(batch.Value, earlier, reward));
            Assert.True(GameServerProcess.WaitFor(() => answers == 2, 10, true));
            Assert.Equal(DateUtils.UnixTimeStampToDateTime(now + 7200000), profile.Records.ShieldExpiryTime);
            Assert.Single(profile.Records.RecentRewards);
        }

        /// <summary>
        /// Collects each response handed to the listener; TimeoutMilliseconds is the listener's
        /// timeout, set to 1500 in the test below.
        /// </summary>
        class Listener : INetworkResponseListener
        {
            public int TimeoutMilliseconds { get; set; }
            public readonly List<NetworkResponse> Got = new List<NetworkResponse>();

            public void OnNetworkResponse(NetworkResponse response)
            {
                Got.Add(response);
            }
        }

        [Fact]
        public void TimeoutGivesTheTimeoutHeaderLeavingOutPausedTimeAndALateAnswerIsAPush()
        {
            // Uses SANetwork directly, below WolfNetwork, so the listener and push events can be
            // seen by themselves.
            var net = new SANetwork(AppConfig.Selected().networkConfig);
            var listener = new Listener { TimeoutMilliseconds = 1500 };
            var pushes = new List<NetworkResponse>();
            net.OnPushMessageReceived += pushes.Add;
            try
            {
                net.Connect();
                var call = new ClientServerMessageHeader { tokenid = "t1", service = WolfBatchCommand.SERVICE };
                net.Send(call, new WolfServiceBatchReq().ToBytes(), listener);
                gateway.Receive();
                // Two seconds pass while paused, longer than the 1500 ms timeout, and still no
                // timeout is reported after resuming.
                net.Pause();
                Thread.Sleep(2000);
                EngineHost.RunFrame();
                net.Resume();
                EngineHost.RunFrame();
                Assert.Empty(listener.Got);

                // The timeout does come later, once enough unpaused time has run.
                Assert.True(GameServerProcess.WaitFor(() => listener.Got.Count > 0, 10, true));
                var timeout = Assert.Single(listener.Got);
                Assert.Equal(HeaderStatus.TIMEOUT, timeout.header.status);
                Assert.Equal("t1", timeout.header.tokenid);
                Assert.Null(timeout.payload);
                // The late reply no longer reaches the listener; it arrives as a push message.
                gateway.Reply(call, new WolfServiceBatchResp());
                Assert.True(GameServerProcess.WaitFor(() => pushes.Count > 0, 10, true));
                Assert.Single(listener.Got);
            }
            finally
            {
                net.Dispose();
            }
        }

        [Fact]
        public void UnansweredBatchTimesOutEndingItsCommandsAndTheNetwork()
        {
            // A 0.3 s response timeout lets the unanswered batch expire quickly.
            Config.DeviceConfig.networkResponseTimeoutSecs = 0.3f;
            var net = Online();
            bool offline = false, answered = false;
            new FetchVillageLayoutCommand().Execute(resp => answered = true, () => offline = true);
            gateway.Receive();

            // The network shuts down, the command ends through its offline callback, and the
            // incident carries error code 11.
            Assert.True(GameServerProcess.WaitFor(() => net.Status == Status.Shutdown, 10, true));
            Assert.True(offline);
            Assert.False(answered);
            Assert.Equal(11, App.Instance.Errors.Incident.ErrorCode);
        }
    }
}
