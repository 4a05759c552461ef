using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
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
}
