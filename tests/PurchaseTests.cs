using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using OnePF;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A real-money purchase from the shop against the game-server stand-in; the store never takes the money.</summary>
    [Collection("Engine")]
    public class PurchaseTests : IClassFixture<GameServerProcess>, IDisposable
    {
        readonly GameServerProcess server;
        readonly int localPort;
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "purchase-" + Guid.NewGuid().ToString("N"));

        public PurchaseTests(GameServerProcess server)
        {
            this.server = server;
            EngineHost.ResourcesPath = Resources();
            localPort = AppConfig.envConfigs["local"].networkConfig.port;
        }

        public void Dispose()
        {
            OpenIAB.TestApprovePurchases = false;
            OpenIAB.TestOwned.Clear();
            EngineHost.Reset();
            Application.RegisterLogCallback(null);
            DeviceSettings.MockedComms = true;
            AppConfig.envConfigs["local"].networkConfig.port = localPort;
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        static string Resources([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "src", "Resources"));
        }

        /// <summary>Runs frames in real time, as the host does online, until cond holds.</summary>
        static bool Frames(Func<bool> cond, int seconds) => GameServerProcess.Frames(cond, seconds);

        int firstLine;

        /// <summary>What the server stand-in printed for this test.</summary>
        string[] Lines
        {
            get { return server.Lines.Skip(firstLine).ToArray(); }
        }

        /// <summary>Starts the game online and buys the shop's diamonds by clicks; gives the message the player is shown.</summary>
        BasicDialog BuyDiamonds()
        {
            firstLine = server.Lines.Length;
            server.StartGame(dataPath);
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi != null && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
            foreach (string path in new[] { "UI Root/CanvasHud(Clone)/Buttons/ShopButton", "UI Root/ShopDialog(Clone)/Grid/diamonds", "UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/gems-pack" })
            {
                Assert.True(Frames(() => GameObject.Find(path) != null, 10), path);
                EngineHost.Run(2);
                UICamera.Click(GameObject.Find(path));
            }
            Assert.True(Frames(() => RootUI.Instance.GetCurrentDialog() is BasicDialog, 20));
            return (BasicDialog)RootUI.Instance.GetCurrentDialog();
        }

        static string[] Labels(Component dialog)
        {
            return dialog.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
        }

        [Fact]
        public void TheShopsDiamondsStartAPurchaseTheStoreNeverPaysAndThePlayerIsToldNothingWasCharged()
        {
            var shown = BuyDiamonds();
            var profile = Session.Instance.Profile;
            Assert.Contains(Lines, l => l.StartsWith("wolfservice batch") && l.Contains("StartPurchase"));
            Assert.Contains("Don't worry, you have not been charged!", Labels(shown));
            Assert.Equal((int)Config.Shared.globals.seededPremium, profile.Resources.Get(ResourceType.Premium));
            Assert.Equal(0, profile.Stats.GetStat("iap-count"));
            Assert.DoesNotContain(Lines, l => l.Contains("ConsumePurchase"));
            Assert.Null(App.Instance.Errors.Incident);
            EngineHost.SendApplicationQuit();
        }

        [Fact]
        public void EvenAStoreApprovedPurchaseIsRefusedByTheServerAndGrantsNothing()
        {
            // Only this test's own call makes the store take the money.
            OpenIAB.TestApprovePurchases = true;
            var consumed = new List<string>();
            Action<string> onConsume = consumed.Add;
            WolfIAP.PurchaseConsumed += onConsume;
            try
            {
                var shown = BuyDiamonds();
                var profile = Session.Instance.Profile;
                Assert.Contains("Purchase validation failed", Labels(shown));
                Assert.Contains(Lines, l => l.StartsWith("wolfservice batch") && l.Contains("ConsumePurchase"));
                Assert.Equal(new[] { "gems-small" }, consumed);
                Assert.Equal(0, profile.Stats.GetStat("iap-count"));
                Assert.Equal(0, profile.Stats.GetStat("iap-spend"));
                Assert.Equal((int)Config.Shared.globals.seededPremium, profile.Resources.Get(ResourceType.Premium));
                EngineHost.SendApplicationQuit();
            }
            finally
            {
                WolfIAP.PurchaseConsumed -= onConsume;
            }
        }
    }

    /// <summary>A live points event's dialog as time passes: its phase and the player's score.</summary>
    [Collection("Engine")]
    public class PointsEventDialogTests : IDisposable
    {
        public void Dispose()
        {
            typeof(ServerTime).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            BakedField.SetValue(Config.GameHandle, oldBaked);
            BakedReadField.SetValue(Config.GameHandle, oldBakedRead);
            Directory.Delete(EngineHost.ResourcesPath, true);
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        static readonly FieldInfo BakedField = typeof(raksha.ConfigHandle<GameConfig>).GetField("baked", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo BakedReadField = typeof(raksha.ConfigHandle<GameConfig>).GetField("bakedRead", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly object oldBaked = BakedField.GetValue(Config.GameHandle), oldBakedRead = BakedReadField.GetValue(Config.GameHandle);

        static void Baked(GameConfig config)
        {
            BakedField.SetValue(Config.GameHandle, config);
            BakedReadField.SetValue(Config.GameHandle, true);
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs the engine for the given seconds, past the dialog's longest wait between checks.</summary>
        static void Seconds(float seconds)
        {
            for (float t = 0; t < seconds; t += EngineHost.FrameDeltaTime) EngineHost.RunFrame();
        }

        [Fact]
        public void TheOpenDialogFollowsTheEventFromUpcomingToRunningToEndedShowingTheScoreAndClosesWhenItIsWithdrawn()
        {
            // Asset metadata comes from the config the game ships (the baked copy): it names the dialog's layout.
            var assets = new[] { new UnityAsset { id = "ui-points", bundle_id = Constants.ASSET_BUNDLE_CORE, path = "ui-points" } };
            Baked(new GameConfig { unityAssets = assets });
            Fresh.Start(new GameConfig { uiConfig = new UIConfig { totaliserDialog_id = "ui-points" } }).Load(true);
            EngineHost.ResourcesPath = Path.Combine(EngineHost.DataPath, "resources");
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong(), minute = 60000;
            var ev = new PointsEvent { id = "ev", eventName = "Harvest", hasLeaderboard = true, liveStatus = LiveStatus.Live, visibleStartTime = now - minute,
                eventStartTime = now + 30 * minute, eventEndTime = now + 90 * minute, visibleEndTime = now + 150 * minute };
            Config.LiveHandle.Set(new LiveConfig { version = "1", pointsEvents = new[] { ev } });
            // The session's scores, as a login or offline start sets them up.
            Session.Instance.EventScores = new EventScores();
            Session.Instance.EventScores.SetScoreForEvent(ev, 1234);

            // Placeholder layout: one tab button and content per tab; Detail's content is the detail tab.
            var layout = Resources.Load<PointsEventDialog>("tests/points-dialog");
            var buttons = Field<List<ButtonSymbol>>(layout, "tabButtons");
            var contents = Field<List<GameObject>>(layout, "tabContents");
            foreach (PointsEventDialog.Tabs tab in Enum.GetValues(typeof(PointsEventDialog.Tabs)))
            {
                var button = Resources.Load<ButtonSymbol>("tests/points-tab-" + tab);
                var content = tab == PointsEventDialog.Tabs.Detail ? Resources.Load<PointsEventDetailTab>("tests/points-detail").gameObject : Resources.Load<GameObject>("tests/points-content-" + tab);
                foreach (var clock in content.GetComponentsInChildren<Countdown>(true).Where(c => c.Label == null)) clock.SetCountdownLabel(clock.gameObject.AddComponent<UILabel>());
                button.transform.SetParent(layout.transform);
                content.transform.SetParent(layout.transform);
                buttons.Add(button);
                contents.Add(content);
            }
            // The configured asset's link, as the core bundle ships it, leads to that layout.
            string link = ResourceLoader.MANAGED_PATH + LODUtils.FormatForLOD(Constants.ASSET_BUNDLE_CORE, WolfDevice.GeneralLOD) + "/ui-points";
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(EngineHost.ResourcesPath, link)));
            File.WriteAllText(Path.Combine(EngineHost.ResourcesPath, link + ".json"), "{}");
            Resources.Load<ResourceLink>(link).Resource = layout.gameObject;

            var dialog = PointsEventDialog.Show();
            Assert.NotNull(dialog);
            var status = dialog.GetComponentInChildren<PointsEventStatusPanel>(true);
            var detail = dialog.GetComponentInChildren<PointsEventDetailPanel>(true).transform;
            void Shows(string phase, string label)
            {
                Assert.Equal(label, status.StatusLabel.text);
                Assert.Equal("1,234", status.ScoreLabel.text);
                Assert.Equal(phase != "postActiveRoot", status.Countdown.gameObject.activeSelf);
                Assert.Equal(phase, Assert.Single(new[] { "preActiveRoot", "activeRoot", "postActiveRoot" }, r => detail.Find(r).gameObject.activeSelf));
            }

            Seconds(1);
            Shows("preActiveRoot", "Starts in");
            ServerTime.Instance.AddDebugMinutes(60);
            Seconds(11);
            Shows("activeRoot", "Ends in");
            ServerTime.Instance.AddDebugMinutes(60);
            Seconds(11);
            Shows("postActiveRoot", "Event over");

            // A new live config without the event closes the dialog.
            Config.LiveHandle.Set(new LiveConfig { version = "2" });
            Seconds(11);
            Assert.True(dialog.IsClosed);
        }
    }
}
