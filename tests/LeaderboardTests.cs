using System.Collections.Generic;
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
    /// <summary>The leaderboard loaders filling their table as the leaderboard dialogs hold them.</summary>
    [Collection("Engine")]
    public class LeaderboardTests : System.IDisposable
    {
        readonly UserProfile profile = Fresh.Start();

        public void Dispose()
        {
            EngineHost.Reset();
        }

        /// <summary>A loader of the named (internal) class over a table in a scroll view, with a row prefab and a sticky container.</summary>
        static LeaderboardLoader<T> Loader<T>(string className, LeaderboardType type)
        {
            var view = new GameObject("view");
            view.AddComponent<UIScrollView>();
            var go = new GameObject("board");
            go.transform.parent = view.transform;
            go.AddComponent<SAPooledUITable>();
            var loader = (LeaderboardLoader<T>)go.AddComponent(typeof(UserProfile).Assembly.GetType(className));
            loader.Type = type;
            loader.Prefab = Row();
            loader.StickyWidget = new GameObject("sticky").AddComponent<UIWidget>();
            return loader;
        }

        static LeaderboardItem Row()
        {
            var row = new GameObject("row").AddComponent<LeaderboardItem>();
            UILabel Label(string name)
            {
                var child = new GameObject(name);
                child.transform.parent = row.transform;
                return child.AddComponent<UILabel>();
            }
            row.RankLabel = Label("rank");
            row.NameLabel = Label("name");
            row.ScoreLabel = Label("score");
            row.MineHighlight = new GameObject("mine");
            row.MineHighlight.transform.parent = row.transform;
            return row;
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
            var loader = Loader<AllianceMember>("MemberLeaderboardLoader", LeaderboardType.AllianceRank);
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
        public void APlayerBoardPageFillsTheTablePinsThePlayersLiveHonourAndAsksForTheNextPage()
        {
            profile.Resources.Set(ResourceType.Honour, 777);
            var loader = Loader<PlayerLeaderBoardItemTO>("PlayerLeaderboardLoader", LeaderboardType.PlayerHonour);
            Frames(2);
            Assert.True(loader.IsLoading());

            PlayerLeaderBoardItemTO Item(int position, string name, int score)
            {
                return new PlayerLeaderBoardItemTO { position = position, score = score, player = new PlayerTO { profile = new ProfileTO { name = name } } };
            }
            var page = Enumerable.Range(1, loader.RequestCount).Select(i => Item(i, "p" + i, 10000 - i)).ToArray();
            Answer(loader, page, Item(42, "Me", 500));

            var rows = Shown(loader);
            Assert.Equal(30, rows.Length);
            Assert.Equal(new[] { "1 p1 9,999", "30 p30 9,970" }, new[] { rows[0], rows[29] });
            // The pinned row shows the player's rank and the honour held now, not the score sent.
            var sticky = loader.StickyWidget.GetComponentInChildren<LeaderboardItem>();
            Assert.Equal("42 Me 777 *", Text(sticky.gameObject));
            // Rows near the end of a full page being shown ask for the next one.
            Assert.True(loader.IsLoading());

            Answer(loader, Enumerable.Range(31, 10).Select(i => Item(i, "p" + i, 10000 - i)).ToArray(), Item(42, "Me", 500));
            rows = Shown(loader);
            Assert.Equal(40, rows.Length);
            Assert.Equal("40 p40 9,960", rows[39]);
            Assert.Single(loader.StickyWidget.GetComponentsInChildren<LeaderboardItem>());
        }

        /// <summary>Hands a server page to the loader's response handler, as its GetLeaderboardCommand does on an answer.</summary>
        static void Answer(LeaderboardLoader<PlayerLeaderBoardItemTO> loader, PlayerLeaderBoardItemTO[] items, PlayerLeaderBoardItemTO me)
        {
            var resp = new WolfServiceResp { leaderboard = new RespLeaderboard { leaderboard = new LeaderboardDataTO { items = items, myItem = me } } };
            loader.GetType().GetMethod("OnResponse", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(loader, new object[] { resp });
            Frames(1);
        }
    }
}
