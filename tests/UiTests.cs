/*
 * Tests the UI layer on a fresh profile, with no full game start: the RootUI dialog stack and its
 * first and last events, BasicDialog confirmations, transition locks holding queued work, a pooled
 * table's rows and cell reuse, and a toast's lifetime. xUnit creates a new instance for each test,
 * so the constructor's Fresh.Start and Load and the Dispose reset wrap every test. The event tab
 * test is the only one that boots the full offline game, and it tears that down through
 * StartTests.Stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The UI the screens rest on: RootUI's dialog stack, BasicDialog buttons, transition locks, pooled tables, toasts.</summary>
    [Collection("Engine")]
    public class UiTests : IDisposable
    {
        /// <summary>
        /// This is the profile from Fresh.Start; ShowIntro uses it as the second player of the
        /// battle setup.
        /// </summary>
        readonly UserProfile profile;

        public UiTests()
        {
            profile = Fresh.Start();
            // The shipped config serves asset ids (ResourceLoader looks them up there); prefabs are placeholders.
            EngineHost.ResourcesPath = StartTests.FindResources();
            profile.Load(true);
        }

        public void Dispose()
        {
            // The Resources path is cleared before the reset so that a later test does not pick up
            // the shipped files unasked.
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        /// <summary>
        /// Runs a fixed number of frames and checks nothing, unlike a wait that polls a condition.
        /// </summary>
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.RunFrame();
        }

        BattleIntroScreen ShowIntro()
        {
            // This is a PvP setup with the id b1, built on a layout made from this profile's
            // world. Player 0 is an empty PlayerProfile and player 1 is the test's profile.
            var setup = new PVPWorldSetup("b1", profile.World.Factory.PopulateLayoutTO(null),
                new List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            return BattleIntroScreen.Show(setup);
        }

        [Fact]
        public void ClosingTheTopDialogReturnsToTheOneBelowAndEventsMarkTheFirstAndLast()
        {
            var root = RootUI.Instance;
            int opened = 0, closed = 0;
            // The counters show how many times each event fired, so the first and last dialog
            // events can be told apart from the ones for dialogs in between.
            root.FirstDialogOpened += () => opened++;
            root.LastDialogClosed += () => closed++;

            var intro = ShowIntro();
            var defence = RootUI.ShowDialog<DefenceResultDialog>();
            Assert.Same(defence, root.GetCurrentDialog());
            // The shop is not blocking; the dialogs under it are.
            var shop = RootUI.ShowDialog<ShopDialog>();
            Assert.Same(shop, root.GetCurrentDialog());
            // The stack still counts as blocking with the non-blocking shop on top, because of the
            // dialogs below it.
            Assert.True(root.HasBlockingDialog());

            root.CloseCurrentDialog();
            Assert.Same(defence, root.GetCurrentDialog());
            defence.Close();
            // The second Close of a dialog that is already closed does nothing: the intro stays
            // current instead of being closed in turn.
            defence.Close();
            Assert.Same(intro, root.GetCurrentDialog());
            // Opening and closing the dialogs in between fired neither event; only the first open
            // has fired so far.
            Assert.Equal((1, 0), (opened, closed));

            root.CloseCurrentDialog();
            // The last close is only reported, and HasDialog turned false, after these two frames.
            Frames(2);
            Assert.False(root.HasDialog);
            Assert.Equal((1, 1), (opened, closed));
            Assert.False(RootUI.IsTouchBlockedByUI(true));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        public void AConfirmationButtonClickedRunsItsChoiceClosesAndReturnsToTheScreen(int button, bool watched)
        {
            var intro = ShowIntro();
            Frames(2);

            intro.WatchVideo();
            var confirm = Assert.IsType<BasicDialog>(RootUI.Instance.GetCurrentDialog());
            Frames(2);
            // Only active ButtonSymbols are counted; the confirmation shows exactly two, with 0
            // declining and 1 watching, as the data rows expect.
            var buttons = confirm.GetComponentsInChildren<ButtonSymbol>().Where(b => b.gameObject.activeSelf).ToArray();
            Assert.Equal(2, buttons.Length);
            Assert.True(intro.IsConfirmingVideo);

            UICamera.Click(buttons[button].InternalCollider.gameObject);
            // After the click and one frame, the choice is recorded, the confirmation is closed,
            // and the intro is back on top.
            Frames(1);

            Assert.False(intro.IsConfirmingVideo);
            Assert.Equal(watched, intro.WasVideoWatched);
            Assert.True(confirm.IsClosed);
            Assert.Same(intro, RootUI.Instance.GetCurrentDialog());
        }

        [Fact]
        public void WorkHeldForTheLoadingScreenRunsOnlyOnceEveryLockIsReleasedAndItHasFaded()
        {
            var queues = Session.Instance.Queues;
            bool queued = false;
            queues.QueueNonBattle(() => queued = true);
            // Each Show returns its own lock, and the transition waits until both are released.
            var first = Transition.Show();
            var second = Transition.Show(TransitionType.QuickLoad);
            Assert.False(RootUI.Instance.TouchControlsEnabled);
            Frames(30);
            Assert.True(Transition.IsFadedIn);

            var timers = new List<TimelineStatusTO> { new TimelineStatusTO { timelineId = "sale" } };
            // The command class is internal to the game; the sale timers' sync calls CreateAndEnqueue.
            typeof(UserProfile).Assembly.GetType("comms.SetInAppPurchaseTimelinesCommand").GetMethod("CreateAndEnqueue").Invoke(null, new object[] { timers });
            first.Release();
            // Releasing the first lock twice does not free the second lock: 30 frames later the
            // screen is still faded in and nothing held has run.
            first.Release();
            Frames(30);
            Assert.True(Transition.IsFadedIn);
            Assert.False(queues.PopNonBattleQueue());
            Assert.Empty(profile.profileExtraTo.timelineStatuses ?? new TimelineStatusTO[0]);

            second.Release();
            // The transition starts ending as soon as the last lock is released, before any frame
            // runs.
            Assert.True(Session.Instance.Scenes.TravellingOrTransitioning);
            Frames(30);
            Assert.False(Transition.Transitioning);
            Assert.True(RootUI.Instance.TouchControlsEnabled);
            // Once it has faded, the held sale timer reaches the profile and the queued work has
            // run.
            Assert.Equal("sale", Assert.Single(profile.profileExtraTo.timelineStatuses).timelineId);
            Assert.True(queues.PopNonBattleQueue() && queued);
        }

        [Theory]
        [InlineData(1, new[] { "first", "spenders", "newbies", "late" })]
        [InlineData(30, new[] { "first", "spenders", "late" })]
        public void TheContactTableListsTheCategoriesThePlayerMaySeeInOrder(int registeredDaysAgo, string[] expected)
        {
            // The title is set to the id, so each row's label can be compared with the category
            // id; a category with an empty body is listed to check that it is left out.
            FaqCategory Category(string id, int order, FaqCategoryVisibilityFlags visibility = 0, string body = "text")
            {
                return new FaqCategory { id = id, title = id, order = order, visibility = (uint)visibility, body = body };
            }
            // The order values put first (0), spenders (1), newbies (2) and late (3); blank shares
            // order 0 but has no body and is missing from both expected lists.
            Config.Shared.faqCategories = new[]
            {
                Category("late", 3), Category("blank", 0, body: ""), Category("spenders", 1, FaqCategoryVisibilityFlags.SPENDERS),
                Category("first", 0), Category("newbies", 2, FaqCategoryVisibilityFlags.NEWBIES),
            };
            // Registering 1 day ago keeps newbies in the list, while 30 days ago drops it;
            // spenders is expected in both cases.
            DeviceSettings.RegistrationTimestamp = DateUtils.DateTimeToUnixMSTimestamp(ServerTime.Now.AddDays(-registeredDaysAgo));

            var dialog = RootUI.ShowDialog<ContactUsDialog>();
            Frames(2);
            var table = dialog.GetComponentInChildren<SAPooledUITable>();
            // Rows are read from top to bottom, each by its first label, including labels that are
            // inactive.
            string[] Titles() => table.VisibleCells.OrderByDescending(c => c.transform.localPosition.y)
                .Select(c => c.GetComponentsInChildren<UILabel>(true).First().text).ToArray();

            Assert.Equal(expected, Titles());

            // Rebuilt rows reuse the pooled cells and show the same rows again.
            var before = table.VisibleCells.ToHashSet();
            table.Refresh(false);
            Assert.Equal(expected, Titles());
            // Every cell shown after the refresh was already shown before it, so the rebuild used
            // the same pooled cells.
            Assert.Subset(before, table.VisibleCells.ToHashSet());
        }

        /// <summary>
        /// The HUD's event button opens the running event's dialog (offline) on its Detail tab; each tab button clicked shows
        /// its content, and the tab left can be chosen again.
        /// </summary>
        [Fact]
        public void TheEventDialogsTabsShowTheirContentAndTheTabLeftCanBeChosenAgain()
        {
            try
            {
                StartTests.StartOffline();
                StartTests.Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                foreach (string tab in new[] { "Detail", "Leaderboard", "Detail" })
                {
                    StartTests.Click("PointsEventDialog(Clone)/Tabs/" + tab + "Tab");
                    Transform contents = StartTests.Find("PointsEventDialog(Clone)/Contents").transform;
                    // Exactly one child of Contents is active after each tab click, and its name
                    // is the tab's name; going back to Detail checks that a tab left earlier can
                    // be picked again.
                    Assert.Equal(tab, Assert.Single(Enumerable.Range(0, contents.childCount).Select(i => contents.GetChild(i)), c => c.gameObject.activeSelf).name);
                }
            }
            finally
            {
                StartTests.Stop();
            }
        }

        [Fact]
        public void AnAlertToastShowsItsMessageThenRemovesItselfWhenItsTimeIsUp()
        {
            var toast = AlertToast.AddToRootUI("Purchasing may fail", 1f);
            Assert.Equal("Purchasing may fail", toast.MessageLabel.text);
            Frames(20);
            // A destroyed Unity object converts to false, so this checks that the toast is still
            // alive after 20 frames.
            Assert.True(toast);
            Frames(20);
            // After 40 frames in total the toast has destroyed itself, so its 1-second life ends
            // between frame 20 and frame 40 on the host's clock.
            Assert.False(toast);
        }
    }
}
