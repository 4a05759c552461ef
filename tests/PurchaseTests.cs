/*
 * Buys the shop's diamond pack by clicks against a game server process and checks that no premium
 * currency or purchase stats are granted, whether the store leaves the purchase unpaid or approves
 * it. OpenIAB's test switches and WolfIAP's consumed event are static, so each test resets them in
 * Dispose or a finally block. A second class follows a points event's dialog through its phases by
 * moving server time forward, then clears the ServerTime singleton by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    public class PurchaseTests : OnlineGameTests
    {
        public PurchaseTests(GameServerProcess server) : base(server)
        {
        }

        /// <summary>
        /// Puts the static store switches back to not approving and owning nothing, so later tests
        /// in the collection start from the same store state.
        /// </summary>
        public override void Dispose()
        {
            OpenIAB.TestApprovePurchases = false;
            OpenIAB.TestOwned.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Length of the server's output when this test's game started, so Lines leaves out what
        /// earlier tests printed on the shared server process.
        /// </summary>
        int firstLine;

        /// <summary>What the server stand-in printed for this test.</summary>
        string[] Lines
        {
            get { return server.Lines.Skip(firstLine).ToArray(); }
        }

        /// <summary>Starts the game online and buys the shop's diamonds by clicks; gives the message the player is shown.</summary>
        BasicDialog BuyDiamonds()
        {
            // Taken before the game starts, so the login and sync output of this run falls inside
            // Lines.
            firstLine = server.Lines.Length;
            server.StartGame(dataPath);
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi != null && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
            foreach (string path in new[] { "UI Root/CanvasHud(Clone)/Buttons/ShopButton", "UI Root/ShopDialog(Clone)/Grid/diamonds", "UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/gems-pack" })
            {
                // Each click opens the dialog holding the next path, so the next object exists
                // only after the previous click. The path is the assert message if the wait runs
                // out.
                Assert.True(Frames(() => GameObject.Find(path) != null, 10), path);
                EngineHost.Run(2);
                UICamera.Click(GameObject.Find(path));
            }
            // The purchase result arrives as a BasicDialog, after the store and the server have
            // answered, so it is polled rather than read at once.
            Assert.True(Frames(() => RootUI.Instance.GetCurrentDialog() is BasicDialog, 20));
            return (BasicDialog)RootUI.Instance.GetCurrentDialog();
        }

        /// <summary>
        /// Gathers every label's text under the dialog, so a message can be found wherever the
        /// layout puts it.
        /// </summary>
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
            // The balance still equals the configured seed, so the started purchase credited
            // nothing.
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
            // Records the product ids the store consumes. The handler is kept in a variable so the
            // same delegate can be removed in finally; otherwise the static event would keep
            // filling this list in later tests.
            var consumed = new List<string>();
            Action<string> onConsume = consumed.Add;
            WolfIAP.PurchaseConsumed += onConsume;
            try
            {
                var shown = BuyDiamonds();
                var profile = Session.Instance.Profile;
                Assert.Contains("Purchase validation failed", Labels(shown));
                Assert.Contains(Lines, l => l.StartsWith("wolfservice batch") && l.Contains("ConsumePurchase"));
                // The store consumed the small gems product exactly once, even though the server
                // refused validation and granted nothing.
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
            // Sets ServerTime's private static instance to null, dropping the clock whose debug
            // minutes this test moved forward.
            typeof(ServerTime).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Runs the engine for the given seconds, past the dialog's longest wait between checks.</summary>
        static void Seconds(float seconds)
        {
            // Runs as many whole frames as it takes for their FrameDeltaTime steps to reach the
            // given seconds.
            for (float t = 0; t < seconds; t += EngineHost.FrameDeltaTime) EngineHost.RunFrame();
        }

        [Fact]
        public void TheOpenDialogFollowsTheEventFromUpcomingToRunningToEndedShowingTheScoreAndClosesWhenItIsWithdrawn()
        {
            try
            {
                StartTests.StartOffline();
                // Server times are in milliseconds, so a minute is 60000.
                ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong(), minute = 60000;
                // Visible from a minute ago, starting at +30 and ending at +90 minutes, visible
                // until +150. Now is upcoming; after +60 minutes it is running (30 to 90); after
                // another +60 it has ended but is still visible (90 to 150).
                var ev = new PointsEvent { id = "ev", eventName = "Harvest", hasLeaderboard = true, liveStatus = LiveStatus.Live, visibleStartTime = now - minute,
                    eventStartTime = now + 30 * minute, eventEndTime = now + 90 * minute, visibleEndTime = now + 150 * minute };
                Config.LiveHandle.Set(new LiveConfig { version = "1", pointsEvents = new[] { ev } });
                // The score 1234 is expected on the panel as "1,234", with a thousands separator.
                Session.Instance.EventScores.SetScoreForEvent(ev, 1234);

                // The HUD's event button opens the dialog from its shipped layout.
                UICamera.Click(GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/PointsEventButton"));
                EngineHost.Run(5);
                var dialog = UnityEngine.Object.FindObjectOfType<PointsEventDialog>();
                Assert.NotNull(dialog);
                var status = dialog.GetComponentInChildren<PointsEventStatusPanel>(true);
                var detail = dialog.GetComponentInChildren<PointsEventDetailPanel>(true).transform;
                // The countdown is hidden only once the event is over, and exactly one of the
                // three detail roots is active: the one named by the phase.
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
            finally
            {
                // Stops the offline game even when an assert fails, so the next test in the Engine
                // collection can start its own.
                StartTests.Stop();
            }
        }
    }
}
