using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using OnePF;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A real-money purchase from the shop against the game-server stand-in, which never finds one paid.</summary>
    [Collection("Engine")]
    public class PurchaseTests : IClassFixture<GameServerProcess>, IDisposable
    {
        readonly GameServerProcess server;
        int localPort = -1;

        public PurchaseTests(GameServerProcess server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            OpenIAB.TestApprovePurchases = false;
            OpenIAB.TestOwned.Clear();
            if (Session.HasInstance && Session.Instance.Network != null) Session.Instance.Network.Dispose();
            typeof(ServerTime).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (localPort >= 0) AppConfig.envConfigs["local"].networkConfig.port = localPort;
            DeviceSettings.MockedComms = true;
            EngineHost.Reset();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.RunFrame();
        }

        [Fact]
        public void EvenAStoreApprovedPurchaseIsRefusedByTheServerAndGrantsNothing()
        {
            var sku = new InAppPurchaseSku { id = "gems-sku", nominalUsdCentsValue = 499, googlePlaySku = new[] { new EnvironmentString { value = "store.gems" } } };
            var bundle = new InAppPurchaseBundle { id = "gems", sku_id = "gems-sku" };
            var profile = Fresh.Start(new GameConfig { uiConfig = new UIConfig(), inAppPurchaseSkus = new[] { sku }, inAppPurchaseBundles = new[] { bundle } });
            profile.Load(true);
            var globals = Config.Shared.globals;
            globals.networkBatchSize = 10;
            globals.networkFlushInterval = 0;
            globals.networkConnectInterval = 0;
            localPort = GameServerProcess.PlayOnlineAt(server.Port);
            App.Instance.Errors.RestartOnError = false;
            var net = Session.Instance.Network;
            NetworkTests.Login(net);

            // The store would take the money; billing comes up with nothing owned.
            OpenIAB.TestApprovePurchases = true;
            WolfIAP.Initialise();
            Frames(3);
            var consumed = new List<string>();
            Action<string> onConsume = consumed.Add;
            WolfIAP.PurchaseConsumed += onConsume;
            try
            {
                // The shop tile's own handler starts the purchase.
                typeof(ShopCategoryDialogItem).GetMethod("HandlePurchase", BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(BaseDialog), typeof(InAppPurchaseBundle) })
                    .Invoke(null, new object[] { null, Config.Shared.GetInAppPurchaseBundleById("gems") });
                var transition = typeof(WolfIAP).GetField("transitionLock", BindingFlags.NonPublic | BindingFlags.Static);
                Assert.True(GameServerProcess.WaitFor(() => server.Lines.Any(l => l.Contains("StartPurchase")), 10, true));
                Assert.True(GameServerProcess.WaitFor(() => transition.GetValue(null) == null, 10, true));
                Frames(3);

                // Refused before the store is asked: nothing charged, nothing sent for validation, nothing credited.
                Assert.Empty(OpenIAB.TestOwned);
                Assert.Empty(consumed);
                Assert.Equal(0, profile.Stats.GetStat("iap-count"));
                Assert.Equal(0, profile.Resources.Get(ResourceType.Premium));
                Assert.IsNotType<BasicDialog>(RootUI.Instance.GetCurrentDialog());

                // A store purchase left unconsumed is sent for validation on the next inventory query; the server rejects it.
                OpenIAB.TestOwned.Add(new Purchase { Sku = "gems-sku", OrderId = "order-1", Token = "token-1" });
                WolfIAP.Initialise();
                Assert.True(GameServerProcess.WaitFor(() => RootUI.Instance.GetCurrentDialog() is BasicDialog, 10, true));
                Frames(3);
                var shown = (BasicDialog)RootUI.Instance.GetCurrentDialog();
                Assert.Contains(shown.GetComponentsInChildren<UILabel>(true), l => l.text == "Purchase validation failed");
                Assert.Contains(server.Lines, l => l.Contains("ConsumePurchase"));
                Assert.Equal(new[] { "gems-sku" }, consumed);
                Assert.Equal(0, profile.Stats.GetStat("iap-count"));
                Assert.Equal(0, profile.Stats.GetStat("iap-spend"));
                Assert.Equal(0, profile.Resources.Get(ResourceType.Premium));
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
