using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using com.torvinex.wolf.config;
using Newtonsoft.Json.Linq;
using raksha;
using raksha.Config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Error reports reaching the log-endpoint stand-in, and config updates from the game-server stand-in.</summary>
    [Collection("Engine")]
    public class LogAndConfigTests
    {
        /// <summary>
        /// The compiler fills path with this source file's own path, so the result is the tests
        /// source folder, used to reach the stubs folder beside it.
        /// </summary>
        static string Source([CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }

        [Fact]
        public void TheLoggerSendsAgainAfterARefusedSend()
        {
            // The report's fields read the config.
            EngineHost.ResourcesPath = StartTests.FindResources();
            // The logger is a process-wide singleton, so its port is saved here and restored in
            // finally for later tests.
            var logger = LogstashLogger.Instance;
            int oldPort = logger.ServerPort;
            // FreePort gives a loopback port nothing listened on when probed, so the first
            // report's connect is refused.
            logger.ServerPort = GameServerProcess.FreePort();
            try
            {
                // Nothing listens yet: the connect is refused.
                logger.ReportLog("report before the endpoint", null);
                using (var endpoint = new GameServerProcess("--log-port " + logger.ServerPort))
                {
                    Assert.True(GameServerProcess.WaitFor(() => endpoint.Lines.Any(l => l.StartsWith("Log endpoint stand-in listening")), 30));
                    logger.ReportLog("report after the endpoint", null);
                    Assert.True(GameServerProcess.WaitFor(() => endpoint.Lines.Any(l => l.StartsWith("log event: report after the endpoint")), 10));
                    // The refused report stayed queued and went out ahead of the later one.
                    var lines = endpoint.Lines.ToList();
                    int before = lines.FindIndex(l => l.StartsWith("log event: report before the endpoint"));
                    Assert.InRange(before, 0, lines.FindIndex(l => l.StartsWith("log event: report after the endpoint")) - 1);
                }
            }
            finally
            {
                logger.ServerPort = oldPort;
            }
        }

        /// <summary>The host example (host/Program.cs) on the data folder; the lines go to standard input.</summary>
        static Process Host(string dataPath, int logPort, string input)
        {
            // Both paths are quoted so a folder name with spaces stays one argument.
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --offline \"" + dataPath + "\" \"" + StartTests.FindResources() + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            start.Environment["LOG_ENDPOINT_PORT"] = logPort.ToString();
            var host = Process.Start(start);
            // Standard output is redirected, so it is read and discarded asynchronously; an unread
            // pipe could fill and stall the child.
            host.OutputDataReceived += (s, e) => { };
            host.BeginOutputReadLine();
            // Standard input is flushed but left open; the crash run gets no quit line and is
            // ended by Kill.
            host.StandardInput.Write(input);
            host.StandardInput.Flush();
            return host;
        }

        [Fact]
        public void ACrashIsReportedAtTheNextStartToTheLogEndpoint()
        {
            // A fresh folder per run, so no saved state from an earlier run can feed the crash
            // check.
            string dataPath = Path.Combine(Path.GetTempPath(), "crash-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                int logPort = GameServerProcess.FreePort();
                using (var endpoint = new GameServerProcess("--log-port " + logPort))
                {
                    Assert.True(GameServerProcess.WaitFor(() => endpoint.Lines.Any(l => l.StartsWith("Log endpoint stand-in listening")), 30));
                    // The first run ends without quitting once it has marked its start screen.
                    using (var crashed = Host(dataPath, logPort, "frames 300\n"))
                    {
                        string prefs = Path.Combine(dataPath, "persistent", "playerprefs.json");
                        // Waiting for the start-screen mark means the kill ends a run that has
                        // already written its session state to disk.
                        Assert.True(GameServerProcess.WaitFor(() => File.Exists(prefs) && File.ReadAllText(prefs).Contains("SessionLastScreen"), 60));
                        // Kill stands for the crash; WaitForExit keeps the two hosts from ever
                        // running on the same data folder at once.
                        crashed.Kill();
                        crashed.WaitForExit();
                    }
                    // Same data folder, so this run starts on the first run's saved state, and it
                    // quits after 30 frames.
                    using (var next = Host(dataPath, logPort, "frames 30\nquit\n"))
                    {
                        Assert.True(GameServerProcess.WaitFor(() => endpoint.Lines.Any(l => l.StartsWith("log event: Crash detected!") && l.Contains("errorCode=55")), 60));
                        next.WaitForExit(60000);
                    }
                }
            }
            finally
            {
                if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            }
        }

        /// <summary>Opens the debug console by pressing the four screen corners, clockwise from the top left, as the host's taps give them.</summary>
        internal static void OpenConsole()
        {
            // Unity screen coordinates start at the bottom left, so Screen.height - 5 is the top
            // edge; each point sits 5 pixels in from its corner.
            foreach (var corner in new[] { new Vector3(5, Screen.height - 5, 0), new Vector3(Screen.width - 5, Screen.height - 5, 0), new Vector3(Screen.width - 5, 5, 0), new Vector3(5, 5, 0) })
            {
                // Each corner is its own tap: held for one frame and released for the next, so a
                // down and an up are seen per corner.
                Input.Press(corner);
                EngineHost.RunFrame();
                Input.Release();
                EngineHost.RunFrame();
            }
            Assert.True(JBConsole.instance.Visible);
        }

        [Fact]
        public void TheServersDebugFlagStartsTheConsoleThatTheCornerPressesOpenAndItsInfoMenuRuns()
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "debug-console-" + Guid.NewGuid().ToString("N"));
            EngineHost.ResourcesPath = StartTests.FindResources();
            int localPort = AppConfig.envConfigs["local"].networkConfig.port;
            try
            {
                using (var server = new GameServerProcess("--debug"))
                {
                    server.StartGame(dataPath);
                    // Runs frames until the console exists, the world is loaded and no transition
                    // is running, so the clicks land on a settled screen.
                    Assert.True(GameServerProcess.WaitFor(() => JBConsole.instance && TileWorld.Primary != null && !Transition.Transitioning, 60, true));
                    Assert.False(JBConsole.instance.Visible);

                    OpenConsole();
                    UICamera.Click(GameObject.Find("JBConsole/Menu/Info"));
                    // The Info menu writes config entries to the log; one known entry is looked
                    // for.
                    Assert.Contains(JBLogger.instance.Logs, l => l.message.Contains("kl-war.inprogress.envDurationSeconds 172800"));
                    UICamera.Click(GameObject.Find("JBConsole/Close"));
                    Assert.False(JBConsole.instance.Visible);
                }
            }
            finally
            {
                EngineHost.Reset();
                AppConfig.envConfigs["local"].networkConfig.port = localPort;
                if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            }
        }

        [Fact]
        public void AConfigUpdateFromTheServerIsLoadedAndCached()
        {
            string cms = Path.Combine(Path.GetTempPath(), "cms-" + Guid.NewGuid().ToString("N"));
            string dataPath = Path.Combine(Path.GetTempPath(), "config-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cms);
            // The baked configs are copied with version raised to "2", so an applied update is
            // told apart from the baked copy by version alone.
            var game = JObject.Parse(File.ReadAllText(Path.Combine(StartTests.FindResources(), "gameconfig.json")));
            game["version"] = "2";
            File.WriteAllText(Path.Combine(cms, "gameconfig.json"), game.ToString());
            var lang = JObject.Parse(File.ReadAllText(Path.Combine(StartTests.FindResources(), "langconfig.json")));
            lang["version"] = "2";
            File.WriteAllText(Path.Combine(cms, "langconfig.json"), lang.ToString());
            File.Copy(Path.Combine(Source(), "..", "stubs", "GameServer", "cms", "newsconfig.json"), Path.Combine(cms, "newsconfig.json"));
            EngineHost.ResourcesPath = StartTests.FindResources();
            int localPort = AppConfig.envConfigs["local"].networkConfig.port;
            try
            {
                using (var server = new GameServerProcess("--cms \"" + cms + "\""))
                {
                    server.StartGame(dataPath);
                    Assert.True(GameServerProcess.WaitFor(() => TileWorld.Primary != null && WorldView.Current != null && !Transition.Transitioning, 60, true));

                    Assert.Contains(server.Lines, l => l.Contains("sent GameConfig 2"));
                    Assert.Equal("2", Config.Shared.version);
                    Assert.Equal("2", Config.LangConfig.version);
                    // Cached for the next start, which reads the cache before the baked copy.
                    Assert.Equal("2", ProtoInput.FromBytes<GameConfig>(ConfigCache.Read("gameconfig"), new RakshaRoot()).version);
                    Assert.True(ConfigCache.Exists("langconfig"));
                    // The news comes in the background once the village is open.
                    Assert.True(GameServerProcess.WaitFor(() => Config.NewsConfig != null && ConfigCache.Exists("newsconfig"), 20, true));
                    Assert.NotNull(Config.NewsConfig.GetStoryById("welcome"));
                }
            }
            finally
            {
                EngineHost.Reset();
                AppConfig.envConfigs["local"].networkConfig.port = localPort;
                // Config goes back to the baked copies and the news is cleared, so later tests do
                // not see version "2" or the stub's news.
                Config.GameHandle.Set(Config.SharedBaked);
                Config.LangHandle.Set(Config.LangHandle.BakedConfig);
                Config.NewsHandle.Set(null);
                Directory.Delete(cms, true);
                if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            }
        }
    }
}
