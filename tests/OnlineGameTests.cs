using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A test class playing online against its class's server stand-in: the shipped Resources, a data folder of its own, and
    /// the engine, the comms setting and the local environment's port put back after each test.
    /// </summary>
    public abstract class OnlineGameTests : IClassFixture<GameServerProcess>, IDisposable
    {
        protected readonly GameServerProcess server;
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid().ToString("N"));
        readonly int localPort;

        protected OnlineGameTests(GameServerProcess server)
        {
            this.server = server;
            EngineHost.ResourcesPath = StartTests.FindResources();
            localPort = AppConfig.envConfigs["local"].networkConfig.port;
        }

        public virtual void Dispose()
        {
            EngineHost.ResourcesPath = null;
            TileWorld.Primary = null;
            EngineHost.Reset();
            Application.RegisterLogCallback(null);
            DeviceSettings.MockedComms = true;
            AppConfig.envConfigs["local"].networkConfig.port = localPort;
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        /// <summary>Runs frames in real time, as the host does online, until cond holds.</summary>
        protected static bool Frames(Func<bool> cond, int seconds) => GameServerProcess.Frames(cond, seconds);
    }
}
