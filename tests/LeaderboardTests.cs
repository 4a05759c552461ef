using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The leaderboard loaders filling their table as the shipped points event dialog holds them.</summary>
    [Collection("Engine")]
    public class LeaderboardTests : System.IDisposable
    {
        readonly UserProfile profile = Fresh.Start();

        public void Dispose()
        {
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        /// <summary>
        /// The loader of a tab of the shipped points event dialog (UI/PointsEventDialog: "Members", "Leaderboard"): the tab's
        /// content made from the layout, with its table, row prefab (UI/LeaderboardItem) and sticky container.
        /// </summary>
        static LeaderboardLoader<T> Loader<T>(string tab)
        {
            EngineHost.ResourcesPath = StartTests.FindResources();
            var dialog = Resources.Load<GameObject>("UI/PointsEventDialog");
            var content = Object.Instantiate(dialog.transform.Find("Contents/" + tab).gameObject);
            return (LeaderboardLoader<T>)content.GetComponentInChildren<BaseLeaderboardLoader>();
        }

        /// <summary>Rows as shown, top down: rank, name, score and whether the row is marked as the player's.</summary>
        static string[] Shown<T>(LeaderboardLoader<T> loader)
        {
            return loader.Table.VisibleCells.OrderByDescending(c => c.transform.localPosition.y).Select(Text).ToArray();
        }

        static string Text(GameObject cell)
        {
            var item = cell.GetComponent<LeaderboardItem>();
            return item.RankLabel.text + " " + item.NameLabel.text + " " + item.ScoreLabel.text + (item.MineHighlight.activeSelf ? " *" : "");
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.RunFrame();
        }

        [Fact]
        public void TheMemberBoardListsTheRosterByHonourAndMarksThePlayersOwnRow()
        {
            profile.Clide = "me";
            var roster = new List<AllianceMember>
            {
                new AllianceMember(null, "a", "Ana") { Honor = 50 },
                new AllianceMember(null, "me", "Me") { Honor = 1200 },
                new AllianceMember(null, "b", "Bo") { Honor = 300 },
            };
            var loader = Loader<AllianceMember>("Members");
            // As SingleLeaderboardDialog.SetMembersLeaderboard hands a picked roster to its loader.
            loader.GetType().GetField("Members").SetValue(loader, roster);
            var picked = new List<LeaderboardItem>();
            loader.OnItemClicked = picked.Add;
            Frames(2);

            Assert.True(loader.HasFirstLoad());
            Assert.Equal(new[] { "1 Me 1,200 *", "2 Bo 300", "3 Ana 50" }, Shown(loader));
            // The roster handed in keeps its own order.
            Assert.Equal(new[] { "a", "me", "b" }, roster.Select(m => m.Clide));

            var second = loader.Table.VisibleCells.Single(c => Text(c).StartsWith("2 "));
            second.SendMessage("OnClick");
            Assert.Equal("b", Assert.Single(picked).allianceMember.Clide);
        }

        [Fact]
        public void TheKingdomBoardFillsATablePinsThePlayersKingdomAndAsksForTheNextPage()
        {
            var loader = Loader<AllianceSearchTO>("Leaderboard");
            Frames(2);
            Assert.True(loader.IsLoading());

            AllianceSearchTO Item(int position, string name, int honour)
            {
                return new AllianceSearchTO { position = position, alliance = new AllianceTO { id = name, name = name, honor = honour } };
            }
            var page = Enumerable.Range(1, loader.RequestCount).Select(i => Item(i, "k" + i, 10000 - i)).ToArray();
            Answer(loader, page, Item(42, "Mine", 500));

            var rows = Shown(loader);
            Assert.Equal(30, rows.Length);
            Assert.Equal(new[] { "1 k1 9,999", "30 k30 9,970" }, new[] { rows[0], rows[29] });
            // The pinned row shows the player's kingdom at its rank, and is not a button.
            var sticky = loader.StickyWidget.GetComponentInChildren<LeaderboardItem>();
            Assert.Equal("42 Mine 500 *", Text(sticky.gameObject));
            Assert.All(sticky.GetComponentsInChildren<Collider>(true), c => Assert.False(c.enabled));
            // Rows near the end of a full page being shown ask for the next one.
            Assert.True(loader.IsLoading());

            Answer(loader, Enumerable.Range(31, 10).Select(i => Item(i, "k" + i, 10000 - i)).ToArray(), Item(42, "Mine", 500));
            rows = Shown(loader);
            Assert.Equal(40, rows.Length);
            Assert.Equal("40 k40 9,960", rows[39]);
            Assert.Single(loader.StickyWidget.GetComponentsInChildren<LeaderboardItem>());
            // A page shorter than asked for is the last one, so no further page is asked for.
            Assert.False(loader.IsLoading());
        }

        [Fact]
        public void AnEventBoardPageWithoutRowsEndsTheBoard()
        {
            var loader = Loader<PlayerLeaderBoardItemTO>("Rewards");
            Frames(2);
            Assert.True(loader.IsLoading());

            // The server answers an empty page with a null item array.
            Answer(loader, new LeaderboardDataTO { items = null });
            Assert.False(loader.IsLoading());
            Assert.Empty(Shown(loader));
        }

        /// <summary>Hands a server page to the loader's response handler, as its GetLeaderboardCommand does on an answer.</summary>
        static void Answer(LeaderboardLoader<AllianceSearchTO> loader, AllianceSearchTO[] items, AllianceSearchTO mine)
        {
            Answer(loader, new LeaderboardDataTO { allianceItems = items, myAllianceItem = mine });
        }

        static void Answer(BaseLeaderboardLoader loader, LeaderboardDataTO page)
        {
            var resp = new WolfServiceResp { leaderboard = new RespLeaderboard { leaderboard = page } };
            loader.GetType().GetMethod("OnResponse", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(loader, new object[] { resp });
            Frames(1);
        }
    }
}
