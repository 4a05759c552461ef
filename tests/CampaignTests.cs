using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using raksha;
using Xunit;

namespace Tests
{
    /// <summary>The daily campaign job: a battle of the day saved into the day's progress.</summary>
    [Collection("Engine")]
    public class CampaignTests : System.IDisposable
    {
        public void Dispose()
        {
            TileWorld.Primary = null;
        }

        static UserProfile CampaignConfig(GameConfig config = null)
        {
            var hut = new LayoutEntity { type = LayoutEntityType.Building, entityId = "hut", x = 10, y = 10, id = 1 };
            config = config ?? new GameConfig();
            config.buildings = new[] { new BuildingTemplate { id = "hut", hp = 50, width = 2, height = 2, goldStorage = 1000 } };
            config.campaignLevels = new[] { new CampaignLevel { id = "lvl", layout = new VillageLayout { entities = new[] { hut } }, loot = new[] { Fresh.Res(ResourceType.Gold, 100) } } };
            config.campaignGroups = new[] { new CampaignGroup { id = "g", campaignNodes = new[] { new CampaignNode { id = "n1", campaignLevel_id = "lvl" }, new CampaignNode { id = "n2", campaignLevel_id = "lvl" } } } };
            var profile = Fresh.Start(config);
            Config.Shared.battleConfig.campaignBattleCost = Fresh.Res(ResourceType.Gold, 10);
            profile.Load(true);
            var home = profile.World;
            home.Factory.Add(Config.Shared.GetBuildingById("hut"), home.Owners.UserOwner, home.Factory.GenerateId(), 10, 10);
            profile.Resources.Set(ResourceType.Gold, 50);
            return profile;
        }

        /// <summary>Starts the battle, then razes the defender's hut or retreats.</summary>
        static TileWorld Fight(BattleWorldSetup setup, bool win)
        {
            setup.BattleIntro = false;
            var world = TileWorld.Primary = new TileWorld(setup);
            world.WorldSession.CanRecordLogs = false;
            world.BattleDirector.StartImmediately = true;
            world.BattleDirector.Init();
            world.Tick(0.1f);
            if (win)
                world.Entities.Entities.First(e => e.Owner == world.DefensiveOwner && e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "hut").Status.Kill();
            else
                world.BattleDirector.Retreat();
            world.Tick(0.1f);
            Assert.Equal(BattleDirectorStage.Finished, world.BattleDirector.Stage);
            return world;
        }

        /// <summary>
        /// A finished daily campaign battle, saved as the battle session hands it on: a win moves to the next node, clears
        /// the gold raided there and completes the day at the configured node count; a loss keeps the node and adds up its raids.
        /// </summary>
        [Theory]
        [InlineData(0, true, 1, false)]
        [InlineData(1, true, 2, true)]
        [InlineData(1, false, 1, false)]
        public void ADailyCampaignBattleAdvancesTheDaysProgress(int node, bool win, int nextNode, bool completed)
        {
            var config = new GameConfig
            {
                globals = new Globals { dailyCampaignNodes = 2, dailyCampaignPeriods = new[] { new EnvironmentInt { value = 86400 } }, dailyCampaigns_id = new[] { "dc" } },
                dailyCampaigns = new[] { new DailyCampaign { id = "dc" } },
            };
            var profile = CampaignConfig(config);
            Session.Instance.EventScores = new EventScores();
            int today = DailyCampaignUtils.GetDailyCampaignIndex();
            var info = profile.Info.DailyCampaign;
            info.currentNodeId = node;
            info.lastStartTime = DateUtils.DateTimeToUnixMSTimestamp(ServerTime.Instance.GetCurrentTime());
            info.raidedFromCurrentNode = new[] { Fresh.Res(ResourceType.Gold, 30) };

            var layout = profile.World.Factory.PopulateLayoutTO(null);
            var setup = new PVPWorldSetup("d1", layout, new System.Collections.Generic.List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            setup.battleType = BattleType.BTDailyCampaign;
            setup.DailyCampaignDayIndex = today;
            setup.Raidable = ResourceDistributionUtils.CreateDistributedRaidable(layout, 20);
            setup.Rewards.WinningResources.Add(ResourceType.Premium, 5);
            Fight(setup, win);

            Assert.Equal(nextNode, info.currentNodeId);
            Assert.Equal(completed, info.completed);
            Assert.Equal(win ? 0 : 30, info.raidedFromCurrentNode.Sum(r => r.amount));
            Assert.Equal(win ? 5 : 0, profile.Resources.Get(ResourceType.Premium));
            Assert.Equal(50 + (win ? 20 : 0), profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(nextNode, DailyCampaignUtils.GetProgressForDayIndex(today));
            Assert.Equal(0, DailyCampaignUtils.GetProgressForDayIndex(today + 1));
        }
    }
}
