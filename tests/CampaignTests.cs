using System.Linq;
using com.torvinex.wolf.config;
using Xunit;

namespace Tests
{
    /// <summary>The daily campaign job: a battle of the day, started from the world map, saved into the day's progress.</summary>
    [Collection("Engine")]
    public class CampaignTests : System.IDisposable
    {
        public void Dispose()
        {
            TileWorld.Primary = null;
        }

        /// <summary>
        /// The world map's daily campaign node (offline, against the player's own village), a squad released on the ground:
        /// a battle lost keeps the day at its node and adds up the gold raided there; one won (the village razed) moves on
        /// to the next node, clears those raids and completes the day at the configured node count. The result screen's
        /// daily campaign section shows the result and the time; the day completed, its home button opens the day's
        /// completion dialog, whose continue button leaves; the day's node then starts no other battle.
        /// </summary>
        [Theory]
        [InlineData(0, false, 0, false)]
        [InlineData(2, true, 3, true)]
        public void ADailyCampaignBattleAdvancesTheDaysProgress(int node, bool win, int nextNode, bool completed)
        {
            try
            {
                StartTests.StartOffline();
                var info = Session.Instance.Profile.Info.DailyCampaign;
                info.currentNodeId = node;
                info.lastStartTime = DateUtils.DateTimeToUnixMSTimestamp(ServerTime.Instance.GetCurrentTime());
                info.raidedFromCurrentNode = new[] { Fresh.Res(ResourceType.Gold, 30) };
                BattleTests.ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                BattleTests.ClickShipped("UI Root/WorldMapOverlay/WorldMapDailyCampaignOverlay(Clone)", 300);
                Assert.Equal(BattleType.BTDailyCampaign, ((PVPWorldSetup)TileWorld.Primary.Setup).battleType);
                // The view's start of the battle, outside the engine's ticks, is logged as the player's work.
                Assert.StartsWith("#STAGE NotStarted", TileWorld.Primary.WorldSession.GetDebugLog());
                if (win)
                {
                    // The defender's village falls as the squad walks in.
                    foreach (var e in TileWorld.Primary.Entities.Entities.Where(e => e.Owner == TileWorld.Primary.DefensiveOwner && e.TemplateAsBuilding != null))
                        e.Status.Kill();
                }
                // The HUD's speed button runs the battle twice as fast.
                BattleTests.ClickShipped("UI Root/BattleHud(Clone)/fasterButton", 5);
                Assert.Equal("x2", BattleTests.Label("UI Root/BattleHud(Clone)/fasterButton/SpeedLabel"));
                Assert.Equal(2f, WorldView.Current.TickRate);
                UICamera.hoveredObject = null; // the finger lifted off the button
                var director = BattleTests.Fight();

                Assert.Equal(win, director.UserWon);
                Assert.Equal(nextNode, info.currentNodeId);
                Assert.Equal(completed, info.completed);
                Assert.Equal(win ? 0 : 30 + director.StolenResources.Get(ResourceType.Gold), info.raidedFromCurrentNode.Sum(r => r.amount));
                Assert.Equal(win ? "EPIC VICTORY!" : "ATTACK FAILED!", BattleTests.Label("UI Root/BattleResult(Clone)/Pages/Summary/DailyCampaign/Result"));
                if (win)
                {
                    // The gold raided and the day's reward (the config's 100 gold) at its last node.
                    Assert.Equal(StringUtils.AddCommasToNumber(director.StolenResources.Get(ResourceType.Gold) + 100), BattleTests.Label("UI Root/BattleResult(Clone)/Pages/Summary/DailyCampaign/Loot/Slot1"));
                }
                Assert.EndsWith("s", BattleTests.Label("UI Root/BattleResult(Clone)/Pages/Summary/DailyCampaign/TimeTaken"));

                BattleTests.ClickShipped("UI Root/BattleResult(Clone)/Buttons/HomeButton", 60);
                Assert.Equal(completed, UnityEngine.GameObject.Find("UI Root/DailyCampaignDialog(Clone)") != null);
                if (completed)
                {
                    Assert.Equal("Day complete!", BattleTests.Label("UI Root/DailyCampaignDialog(Clone)/Dialog/Title"));
                    BattleTests.ClickShipped("UI Root/DailyCampaignDialog(Clone)/ContinueButton", 60);
                    Assert.Null(UnityEngine.GameObject.Find("UI Root/DailyCampaignDialog(Clone)"));
                    // The day complete, its node starts no other battle.
                    BattleTests.ClickShipped("UI Root/WorldMapOverlay/WorldMapDailyCampaignOverlay(Clone)", 300);
                    Assert.Null(UnityEngine.GameObject.Find("UI Root/BattleHud(Clone)"));
                }
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }
}
