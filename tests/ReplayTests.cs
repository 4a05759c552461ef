using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Watching a battle again: a finished battle replayed from its result screen.</summary>
    [Collection("Engine")]
    public class ReplayTests
    {
        /// <summary>
        /// The world map's PvP node (offline, the player's own village), a squad released on the ground, then the result
        /// screen's replay button: the battle plays again from its recorded input and ends as the fought one did.
        /// </summary>
        [Fact]
        public void TheResultScreensReplayPlaysTheBattleAgainToTheSameEnd()
        {
            try
            {
                StartTests.StartOffline();
                BattleTests.ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                BattleTests.ClickShipped("UI Root/WorldMapOverlay/WorldMapPVPOverlay(Clone)", 300);
                var fought = BattleTests.Fight();

                BattleTests.ClickShipped("UI Root/BattleResult(Clone)/Buttons/ReplayButton", 300);
                var replay = TileWorld.Primary;
                Assert.IsType<ReplayWorldSetup>(replay.Setup);
                var director = replay.BattleDirector;
                for (int i = 0; i < 100 && director.Stage != BattleDirectorStage.Finished; i++)
                    EngineHost.Run(30);
                Assert.Equal(BattleDirectorStage.Finished, director.Stage);
                Assert.Equal(Squad.SquadSpendState.Spent, replay.AttackerState.SquadsGiven[0].State);
                Assert.InRange(director.GetDestructionDonePercent(), 1, 99);
                Assert.Equal(fought.GetDestructionDonePercent(), director.GetDestructionDonePercent());
                Assert.Equal(fought.AttackerWon, director.AttackerWon);
                Assert.Equal(fought.TimeSinceStart, director.TimeSinceStart);
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }
}
