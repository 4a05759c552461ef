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
    /// <summary>How a battle ends: the battle session hands the finished battle on to be saved.</summary>
    [Collection("Engine")]
    public class BattleFlowTests
    {
        /// <summary>
        /// The world map's PvP node (offline, a battle against the player's own village): the squad
        /// released on the ground fights until the time runs out, and the finished battle is saved once into the recent attacks,
        /// with the result screen over it.
        /// </summary>
        [Fact]
        public void AFinishedPvPBattleIsSavedOnceWithItsResult()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                BattleTests.ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                BattleTests.ClickShipped("UI Root/WorldMapOverlay/WorldMapPVPOverlay(Clone)", 300);
                var setup = Assert.IsType<PVPWorldSetup>(TileWorld.Primary.Setup);

                var director = BattleTests.Fight();
                Assert.Equal(BattleSaveState.Saving, director.SaveState);
                Assert.Equal(setup.battleId, Assert.Single(profile.Records.RecentAttacks).battleId);
                Assert.NotNull(UnityEngine.GameObject.Find("UI Root/BattleResult(Clone)/Buttons/HomeButton"));
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }

    /// <summary>A PvP battle online against another player the server stand-in holds, with a boost bought from the battle HUD.</summary>
    [Collection("Engine")]
    public class OnlineBattleFlowTests : OnlineGameTests
    {
        public OnlineBattleFlowTests(GameServerProcess server) : base(server)
        {
        }

        void Boot(string player)
        {
            server.StartGame(Path.Combine(dataPath, player));
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi != null && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
        }

        /// <summary>Waits for the object under the UI root, then clicks it.</summary>
        static void Click(string path)
        {
            Assert.True(Frames(() => GameObject.Find("UI Root/" + path) != null, 20), path);
            EngineHost.Run(2);
            StartTests.Click(path);
        }

        /// <summary>
        /// The boost selector is empty; its More button sells the boost chest, whose boost is claimed into the inventory and
        /// picked: its extra squad joins the squads bar, both squads win, and the server spends the boost and gives the streak chest.
        /// The win's Honour, stated on the intro, is the attacker's (the result and the Kingdom Honour event's score show it) and
        /// leaves the defender, whose defence dialog tells it. The win's streak is kept: after a restart the next PvP intro shows it.
        /// </summary>
        [Fact]
        public void ABoostBoughtFromTheBattleHudIsPickedAndSpentWhenTheBattleIsSavedAndTheWinMovesHonour()
        {
            Boot("defender");
            EngineHost.SendApplicationQuit();
            Boot("attacker");
            var profile = Session.Instance.Profile;
            Click("CanvasHud(Clone)/Buttons/MapButton");
            Click("WorldMapOverlay/WorldMapPVPOverlay(Clone)");
            // The HUD preloaded hidden under the intro gives way to the one shown after it.
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi is BattleHud && WorldView.Current.HudUi.Visible && !RootUI.IsTouchBlockedByUI(true), 30));
            Assert.Equal(100, profile.Resources.Get(ResourceType.Honour));
            Assert.Equal(20, TileWorld.Primary.Setup.Rewards.WinningResources.Get(ResourceType.Honour));

            Click("BattleHud(Clone)/BoostSelectorButton");
            Assert.Null(GameObject.Find("UI Root/BoostSelectorDialog(Clone)/Grid/BoostSelectorItem(Clone)"));
            Click("BoostSelectorDialog(Clone)/MoreButton");
            Click("BoostPurchaseDialog(Clone)/BuyButton");
            Click("ChestDialog(Clone)/Buttons/openButton");
            Click("RewardDialog(Clone)/Dialog/CloseButton");
            Click("ChestDialog(Clone)/Dialog/CloseButton");
            Click("BoostPurchaseDialog(Clone)/Dialog/CloseButton");
            Assert.Equal("Archer Squad", StartTests.Text("BoostSelectorDialog(Clone)/Grid/BoostSelectorItem(Clone)/boost-archers/Name"));
            Click("BoostSelectorDialog(Clone)/Grid/BoostSelectorItem(Clone)");
            Assert.Equal("boost-archers", Assert.Single(TileWorld.Primary.AttackerState.BoostsUsed).id);
            Assert.Null(GameObject.Find("UI Root/BattleHud(Clone)/BoostSelectorButton"));

            Click("BattleHud(Clone)/ChangeTroopsButton");
            Click("BattleSetupTroopSelector(Clone)/Troops/TroopSelectorDraggableTroop(Clone)");
            Click("BattleSetupTroopSelector(Clone)/ConfirmButton");
            EngineHost.Run(10);
            var buttons = StartTests.Find("BattleHud(Clone)/SquadsBar").GetComponentsInChildren<DeployTroopButton>().Select(b => b.gameObject).ToList();
            Assert.Equal(2, buttons.Count);
            buttons.ForEach(b => BattleTests.Release(b, new Vector3(10f, 10f, 0f)));
            var director = TileWorld.Primary.BattleDirector;
            Assert.True(Frames(() => { EngineHost.Run(30); return director.Stage == BattleDirectorStage.Finished; }, 60));
            Assert.True(director.AttackerWon);
            Assert.True(Frames(() => server.Lines.Any(l => l.Contains("chest wood-chest gives")), 20));
            Assert.Contains("  boost boost-archers spent, 0 left", server.Lines);
            Assert.Empty(profile.Inventory.FindOwnedBoosts());

            Assert.Equal(120, profile.Resources.Get(ResourceType.Honour));
            Assert.Equal("20", StartTests.Text("BattleResult(Clone)/Pages/Summary/PVP/Streak/TotalHonor"));
            Assert.Contains(server.Lines, l => l.EndsWith("scores 20 in kingdom-honour: 20"));
            Click("BattleResult(Clone)/Buttons/HomeButton");
            Click("CampaignMapUI(Clone)/BackButton");
            Click("CanvasHud(Clone)/Buttons/PointsEventButton");
            Assert.True(Frames(() => GameObject.Find("UI Root/PointsEventDialog(Clone)/Contents/Detail/Status/ScoreLabel") != null, 20));
            Assert.Equal("20", StartTests.Text("PointsEventDialog(Clone)/Contents/Detail/Status/ScoreLabel"));
            // The Rewards tab's board groups the event's players under the event's reward tiers, each at its rank: the attacker alone in the first, the others after.
            Click("PointsEventDialog(Clone)/Tabs/RewardsTab");
            Transform table = null;
            Assert.True(Frames(() => (table = StartTests.Find("PointsEventDialog(Clone)/Contents/Rewards/ScrollView/Table").transform).childCount > 2, 20));
            var cells = Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i)).Where(c => c.gameObject.activeSelf).OrderByDescending(c => c.localPosition.y)
                .Select(c => c.GetComponent<LeaderboardEventSectionCell>() != null ? c.GetComponent<LeaderboardEventSectionCell>().RankLabel.text
                    : c.GetComponent<LeaderboardItem>().RankLabel.text + " " + c.GetComponent<LeaderboardItem>().ScoreLabel.text).ToList();
            Assert.Equal(new[] { "Rank 1", "1 20", "Rank 2 - 3", "2 0" }, cells.Take(4));

            EngineHost.SendApplicationQuit();
            Boot("defender");
            Assert.True(Frames(() => GameObject.Find("UI Root/DefenceResultDialog(Clone)/Honour") != null && StartTests.Text("DefenceResultDialog(Clone)/Honour") != "", 20));
            Assert.Equal("-20", StartTests.Text("DefenceResultDialog(Clone)/Honour"));
            Assert.Equal(80, Session.Instance.Profile.Resources.Get(ResourceType.Honour));
            Assert.True(Frames(() => server.Lines.Any(l => l.EndsWith("Honour 80")), 20));

            EngineHost.SendApplicationQuit();
            Boot("attacker");
            Click("CanvasHud(Clone)/Buttons/MapButton");
            Click("WorldMapOverlay/WorldMapPVPOverlay(Clone)");
            Assert.True(Frames(() => GameObject.Find("UI Root/BattleIntro(Clone)/StreakLabel") != null, 30));
            Assert.Equal("Streak: 1", StartTests.Text("BattleIntro(Clone)/StreakLabel"));

            // A retreat once a building falls is saved with its end: the server's replay stops where the battle did.
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi is BattleHud && WorldView.Current.HudUi.Visible && !RootUI.IsTouchBlockedByUI(true), 30));
            Click("BattleHud(Clone)/ChangeTroopsButton");
            Click("BattleSetupTroopSelector(Clone)/Troops/TroopSelectorDraggableTroop(Clone)");
            Click("BattleSetupTroopSelector(Clone)/ConfirmButton");
            EngineHost.Run(10);
            BattleTests.Release(StartTests.Find("BattleHud(Clone)/SquadsBar").GetComponentInChildren<DeployTroopButton>().gameObject, new Vector3(10f, 10f, 0f));
            director = TileWorld.Primary.BattleDirector;
            Assert.True(Frames(() => { EngineHost.Run(5); return director.GetDestructionDonePercent() > 0; }, 60));
            Click("BattleHud(Clone)/ExitButton");
            Assert.True(director.UserRetreated);
            string replayed = "replayed: " + director.GetDestructionDonePercent() + "% destroyed, lost in " + Math.Round(director.TimeSinceStart, 1) + "s";
            Assert.True(Frames(() => server.Lines.Any(l => l.Contains(replayed)), 20), replayed);
            EngineHost.Run(30);
            Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));
        }

        /// <summary>
        /// The world map's Tournament node signs the player up at its first click and opens the tournament's dialog at its
        /// second, whose Leaderboard button lists the server's players by score; once the tournament is finished (its last
        /// stage, as a sync after its time brings it), the node opens the finished dialog.
        /// </summary>
        [Fact]
        public void TheTournamentNodeOpensTheTournamentsLeaderboardAndOnceFinishedItsFinishedDialog()
        {
            Boot("rival");
            EngineHost.SendApplicationQuit();
            Boot("entrant");
            Click("CanvasHud(Clone)/Buttons/MapButton");
            Click("WorldMapOverlay/WorldMapTournamentOverlay(Clone)");
            Assert.True(Frames(() => Session.Instance.Contests.PersonalTournament is PersonalTournamentInProgress, 20));
            Click("WorldMapOverlay/WorldMapTournamentOverlay(Clone)");
            Click("PersonalTournamentDialog(Clone)/LeaderboardButton");
            LeaderboardItem[] rows = null;
            Assert.True(Frames(() => (rows = StartTests.Find("PersonalTournamentLeaderboardDialog(Clone)/ScrollView/Table").GetComponentsInChildren<LeaderboardItem>()).Length >= 2, 20));
            var scores = rows.OrderByDescending(r => r.transform.localPosition.y).Select(r => int.Parse(r.ScoreLabel.text.Replace(",", ""))).ToList();
            Assert.Equal(scores.OrderByDescending(x => x), scores);
            Assert.Equal(rows.Length, rows.Select(r => r.NameLabel.text).Distinct().Count());

            Click("PersonalTournamentLeaderboardDialog(Clone)/Dialog/CloseButton");
            Click("PersonalTournamentDialog(Clone)/Dialog/CloseButton");
            // Once its stage's time is up, the next start's sync has the tournament finished.
            long end = Session.Instance.Contests.PersonalTournament.To.stageEndTime;
            Assert.True(Frames(() => ServerTime.Instance.GetCurrentTimeLong() > end, 60));
            EngineHost.SendApplicationQuit();
            Boot("entrant");
            Click("CanvasHud(Clone)/Buttons/MapButton");
            Click("WorldMapOverlay/WorldMapTournamentOverlay(Clone)");
            Assert.NotNull(StartTests.Find("PersonalTournamentFinishedDialog(Clone)/ScrollView/Table"));
        }
    }
}
