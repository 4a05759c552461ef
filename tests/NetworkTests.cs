using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using com.torvinex.main.userservice;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    static class LoopbackOnly
    {
        /// <summary>Error reports (LogstashLogger) from any test go to 127.0.0.1, like everything else.</summary>
        [ModuleInitializer]
        internal static void Init()
        {
            LogstashLogger.Instance.ServerHostname = "127.0.0.1";
        }
    }

    /// <summary>Starts the game-server stand-in (stubs/GameServer) on a free 127.0.0.1 port for the class and stops it after.</summary>
    public sealed class GameServerProcess : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();
        public readonly int Port;

        public GameServerProcess() : this(string.Empty)
        {
        }

        /// <summary>With the stand-in's settings after the port ("--log-port 9917", "--cms DIR").</summary>
        internal GameServerProcess(string settings)
        {
            Port = FreePort();
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" " + Port + " " + settings)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            if (!WaitFor(() => Lines.Any(l => l.Contains("listening")), 30)) throw new InvalidOperationException("game server stand-in did not start");
        }

        public string[] Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        /// <summary>A port nothing listens on now.</summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Polls cond (running engine frames when asked) until it holds or the seconds pass.</summary>
        /// <summary>Online play in the "local" environment, pointed at 127.0.0.1 and port (settings); gives the port it had.</summary>
        public static int PlayOnlineAt(int port)
        {
            DeviceSettings.MockedComms = false;
            EnvironmentPrefs.environment = "local";
            var local = AppConfig.envConfigs["local"].networkConfig;
            int old = local.port;
            local.host = "127.0.0.1";
            local.port = port;
            return old;
        }

        /// <summary>Starts the game (its boot scene "Main") online against this stand-in with the data folder and the shipped Resources, as the host does.</summary>
        internal void StartGame(string dataPath)
        {
            EngineHost.Reset();
            EngineHost.DataPath = dataPath;
            EngineHost.ResourcesPath = StartTests.FindResources();
            AppConfig.ASSET_BUNDLES = false;
            Config.GameHandle.Set(Config.SharedBaked);
            Config.LangHandle.Set(Config.LangHandle.BakedConfig);
            // The engine's clock starts again with each game, but the 2 second window between battle searches is static.
            typeof(Session).Assembly.GetType("comms.AttackPlayerCommand").GetField("lastSearchTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
            PlayOnlineAt(Port);
            EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
            EngineHost.LoadScene("Main");
        }

        /// <summary>Runs frames as host/Program.cs does, each taking its frame time, until cond holds or the seconds pass.</summary>
        internal static bool Frames(Func<bool> cond, int seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!cond())
            {
                if (DateTime.UtcNow > until) return false;
                EngineHost.RunFrame();
                Thread.Sleep((int)(EngineHost.FrameDeltaTime * 1000));
            }
            return true;
        }

        public static bool WaitFor(Func<bool> cond, int seconds, bool frames = false)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!cond())
            {
                if (DateTime.UtcNow > until) return false;
                if (frames) EngineHost.RunFrame();
                Thread.Sleep(5);
            }
            return true;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }

    /// <summary>WolfNetwork against the game-server stand-in: login, batching, errors and the flush rules.</summary>
    [Collection("Engine")]
    public class NetworkTests : IClassFixture<GameServerProcess>, IDisposable
    {
        /// <summary>Exposes the protected flush check.</summary>
        class ProbeNetwork : WolfNetwork
        {
            public bool CheckFlush()
            {
                return ShouldFlush();
            }
        }

        readonly GameServerProcess server;
        readonly int localPort;

        public NetworkTests(GameServerProcess server)
        {
            this.server = server;
            EngineHost.Reset();
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "network-tests-" + server.Port);
            // The game's baked config (src/Resources) holds the network globals.
            EngineHost.ResourcesPath = StartTests.FindResources();
            Assert.NotNull(Config.Shared.globals);
            localPort = GameServerProcess.PlayOnlineAt(server.Port);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            AppConfig.envConfigs["local"].networkConfig.port = localPort;
            if (Directory.Exists(EngineHost.DataPath)) Directory.Delete(EngineHost.DataPath, true);
        }

        /// <summary>Connects and logs in the way LoginSequence does: GoOnline, wait out Connecting, Auth.</summary>
        internal static void Login(WolfNetwork net)
        {
            net.GoOnline();
            Assert.True(GameServerProcess.WaitFor(() => net.Status != WolfNetwork.WolfNetworkStatus.Connecting, 10, true));
            net.Auth();
            Assert.True(GameServerProcess.WaitFor(() => net.Status != WolfNetwork.WolfNetworkStatus.Authenticating, 10, true));
            Assert.Equal(WolfNetwork.WolfNetworkStatus.Queueing, net.Status);
            Assert.False(string.IsNullOrEmpty(DeviceSettings.AuthCinta));
        }

        static Authenticator AuthenticatorOf(WolfNetwork net)
        {
            return (Authenticator)typeof(WolfNetwork).GetProperty("authenticator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
        }

        [Fact]
        public void BatchOfTwoGoesOutAsOneMessageAndEachResponseReachesItsCommand()
        {
            var net = Session.Instance.Network;
            Login(net);

            var layout = new FetchVillageLayoutCommand { clide = DeviceSettings.AuthClide };
            WolfServiceResp layoutResp = null, searchResp = null;
            layout.Execute(resp => layoutResp = resp, null);
            SearchAllianceCommand.Request("knights", resp => searchResp = resp, null);

            Assert.True(GameServerProcess.WaitFor(() => layoutResp != null && searchResp != null, 10, true));
            Assert.Contains("wolfservice batch: FetchVillageLayout, FindAlliance", server.Lines);
            Assert.Equal(ReqRepType.FetchVillageLayout, layoutResp.type);
            Assert.Equal(ReqRepType.FindAlliance, searchResp.type);
            Assert.Equal(WolfNetwork.WolfNetworkStatus.Queueing, net.Status);
        }

        [Fact]
        public void NonOkStatusClearsTheQueueAndShutsTheNetworkDown()
        {
            var net = Session.Instance.Network;
            Login(net);
            // The server forgets logins when it restarts; here the ticket is swapped for one it never gave.
            var auth = AuthenticatorOf(net);
            typeof(Authenticator).GetProperty("AuthTicket").SetValue(auth, new AuthTicket { Hash = "unknown" });

            bool offline = false;
            new FetchVillageLayoutCommand().Execute(resp => { }, () => offline = true);

            Assert.True(GameServerProcess.WaitFor(() => net.Status == WolfNetwork.WolfNetworkStatus.Shutdown, 10, true));
            Assert.True(offline);
            var fields = new Dictionary<string, string>();
            net.AddLogFields(fields);
            Assert.False(fields.ContainsKey("networkQueueLength"));
        }

        [Fact]
        public void ShouldFlushOnRpcOnBatchOverflowAndAfterTheDelayAndInterval()
        {
            var globals = Config.Shared.globals;
            var saved = new[] { globals.networkBatchSize, globals.networkFlushInterval, globals.minSendDelayAfterResponseMs };
            globals.networkBatchSize = 2;
            globals.networkFlushInterval = 60000;
            globals.minSendDelayAfterResponseMs = 3000;
            var net = new ProbeNetwork();
            try
            {
                FlushRules(net);
            }
            finally
            {
                net.Dispose();
                globals.networkBatchSize = saved[0];
                globals.networkFlushInterval = saved[1];
                globals.minSendDelayAfterResponseMs = saved[2];
            }
        }

        static void FlushRules(ProbeNetwork net)
        {
            typeof(Session).GetProperty("Network").SetValue(Session.Instance, net);
            Login(net);

            // Nothing answered yet: the first flush is not held back.
            Assert.True(net.CheckFlush());
            bool answered = false;
            new FetchVillageLayoutCommand().Execute(resp => answered = true, null);
            Assert.True(GameServerProcess.WaitFor(() => answered, 10, true));

            // Just after a response even an RPC waits for the delay.
            GetOnlineStatusCommand.Request(null, null, null);
            Assert.False(net.CheckFlush());
            Thread.Sleep(3100);
            Assert.True(net.CheckFlush());

            // A plain command waits for the flush interval, unless more than batchSize wait.
            net.Purge();
            AttackMeCommand.CreateAndEnqueue();
            AttackMeCommand.CreateAndEnqueue();
            Assert.False(net.CheckFlush());
            AttackMeCommand.CreateAndEnqueue();
            Assert.True(net.CheckFlush());

            net.Purge();
            AttackMeCommand.CreateAndEnqueue();
            Assert.False(net.CheckFlush());
            net.FlushASAP();
            Assert.True(net.CheckFlush());
        }
    }
}
