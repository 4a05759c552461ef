using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The player's own settings sent online through the game's queue: the server stand-in keeps them and the next Sync gives them back.</summary>
    [Collection("Engine")]
    public class ServerWorkTests : IClassFixture<GameServerProcess>, IDisposable
    {
        readonly GameServerProcess server;
        readonly int localPort;
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "server-work-" + Guid.NewGuid().ToString("N"));

        static string Resources([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "src", "Resources"));
        }

        public ServerWorkTests(GameServerProcess server)
        {
            this.server = server;
            EngineHost.ResourcesPath = Resources();
            localPort = AppConfig.envConfigs["local"].networkConfig.port;
        }

        public void Dispose()
        {
            EngineHost.Reset();
            AppConfig.envConfigs["local"].networkConfig.port = localPort;
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        void Boot()
        {
            server.StartGame(dataPath);
            Assert.True(Frames(() => TileWorld.Primary != null && WorldView.Current != null && WorldView.Current.HudUi != null
                && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
            Assert.Null(App.Instance.Errors.Incident);
        }

        static bool Frames(Func<bool> cond, int seconds) => GameServerProcess.Frames(cond, seconds);

        /// <summary>Waits until the server has answered batches holding the types and the queue is empty again.</summary>
        bool Answered(params string[] types)
        {
            return Frames(() =>
            {
                var fields = new System.Collections.Generic.Dictionary<string, string>();
                Session.Instance.Network.AddLogFields(fields);
                return !fields.ContainsKey("networkQueueLength") && Session.Instance.Network.Status == WolfNetwork.WolfNetworkStatus.Queueing
                    && types.All(t => server.Lines.Any(l => l.StartsWith("wolfservice batch") && l.Contains(t)));
            }, 20);
        }

        [Fact]
        public void SettingsSentThroughTheQueueAreKeptByTheServerAndComeBackWithTheNextSync()
        {
            Boot();
            var profile = Session.Instance.Profile;
            Assert.Equal(0, profile.RoosterData.GetValue(RoosterType.InventoryViewTime));
            Assert.False(profile.Info.HasSwitch("tutorialfinished"));

            // The inventory opened from the HUD records when it was viewed; a config action sets a switch; the rating and push prompts are answered.
            UICamera.Click(GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/InventoryButton"));
            EngineHost.Run(5);
            Assert.IsType<InventoryDialog>(RootUI.Instance.GetCurrentDialog());
            int viewed = profile.RoosterData.GetValue(RoosterType.InventoryViewTime);
            Assert.True(viewed > 0);
            Session.Instance.Actions.Run(new BaseAction[] { new SetSwitchAction { key_id = "tutorialfinished" } });
            profile.DismissRateGame();
            profile.ConfirmPushNotification();
            long dismissed = profile.profileExtraTo.rateGameDismissedTime, confirmed = profile.profileExtraTo.pushNotificationConfirmedTime;
            Assert.True(Answered("UpdateRoosters", "UpdateSwitches", "UpdateRateGame", "UpdatePushNotificationTimes"));
            Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));
            EngineHost.SendApplicationQuit();

            // After a restart the Sync gives back what the server kept.
            Boot();
            profile = Session.Instance.Profile;
            Assert.Equal(viewed, profile.RoosterData.GetValue(RoosterType.InventoryViewTime));
            Assert.True(profile.Info.HasSwitch("tutorialfinished"));
            Assert.Equal(dismissed, profile.profileExtraTo.rateGameDismissedTime);
            Assert.Equal(confirmed, profile.profileExtraTo.pushNotificationConfirmedTime);
            EngineHost.SendApplicationQuit();
        }
    }
}
