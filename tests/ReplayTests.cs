using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using raksha;
using Xunit;

namespace Tests
{
    /// <summary>Watching battles again and other villages: a recorded battle replayed from its result, and a village visit.</summary>
    [Collection("Engine")]
    public class ReplayTests : System.IDisposable
    {
        public void Dispose()
        {
            TileWorld.Primary = null;
        }

        static UserProfile Village()
        {
            var hit = new AbilityTemplate { id = "hit", range = new FloatRange { max = 1.5f }, cooldown = 0.5f, damage = new DamageInfo { min = 3, max = 9 } };
            var profile = Fresh.Start(new GameConfig
            {
                abilities = new[] { hit },
                troops = new[] { new TroopTemplate { id = "grunt", hp = 100, speed = 3f, physicalRadius = 0.3f, abilities_id = new[] { "hit" } } },
                banners = new[] { new BannerTemplate { id = "flag", numTroopSlots = 3 } },
                buildings = new[] { new BuildingTemplate { id = "hut", hp = 60, width = 2, height = 2, goldStorage = 1000 } },
            });
            Config.WorldConfig.battleSecondsGiven = 8;
            profile.Load(true);
            var home = profile.World;
            foreach (var x in new[] { 10, 20, 30 })
                home.Factory.Add(Config.Shared.GetBuildingById("hut"), home.Owners.UserOwner, home.Factory.GenerateId(), x, x);
            return profile;
        }

        static void Run(TileWorld world)
        {
            for (int i = 0; i < 2000 && world.BattleDirector.Stage != BattleDirectorStage.Finished; i++)
            {
                // A second squad half a second in, so the replay must keep each input's tick.
                if (i == 5)
                    world.InputProvider.AddDeploySquad(world.AttackerState.SquadsGiven[1], 25, 15);
                world.Tick(0.1f);
            }
        }

        /// <summary>A battle's recorded result, sent through the server's format and replayed, ends the same: same destruction, winner and time.</summary>
        [Fact]
        public void AReplayedBattleEndsAsTheRecordedOneDid()
        {
            var profile = Village();
            profile.Troops.SaveBattleSetup(new BattleSetupTO
            {
                squads = new[]
                {
                    new BattleSquadTO { squardId = 1, deployType = BattleSquadTO.DeployType.TroopPortal, troopConfigId = "grunt", bannerConfigId = "flag" },
                    new BattleSquadTO { squardId = 2, deployType = BattleSquadTO.DeployType.TroopPortal, troopConfigId = "grunt", bannerConfigId = "flag" },
                },
            });
            var setup = (BattleWorldSetup)typeof(UserProfile).Assembly.GetType("comms.AttackPlayerCommand").GetMethod("CreateDebugBattleSetup")
                .Invoke(null, new object[] { profile, false, null });
            setup.BattleIntro = false;
            var world = TileWorld.Primary = new TileWorld(setup);
            world.WorldSession.CanRecordLogs = false;
            world.BattleDirector.Init();
            var button = new UnityEngine.GameObject().AddComponent<DeployTroopButton>();
            button.SetSquad(world.AttackerState.SquadsGiven[0], 0);
            Assert.True(button.TryDeploy(new TilePosition(5, 5)));
            Run(world);
            var recorded = world.BattleDirector;
            Assert.Equal(BattleDirectorStage.Finished, recorded.Stage);
            Assert.InRange(recorded.GetDestructionDonePercent(), 1, 99);

            var result = ProtoInput.FromBytes<BattleResultTO>(setup.PopulateToBattleResult(world).ToBytes(), Config.GameHandle.Root);
            var layout = ProtoInput.FromBytes<VillageLayout>(setup.Layout.ToBytes(), Config.GameHandle.Root);
            Assert.Equal(2, result.replay.inputs.Length);
            Assert.Equal(recorded.AttackerWon, result.attackerWon);

            var replay = TileWorld.Primary = new TileWorld(new ReplayWorldSetup(layout, result));
            replay.WorldSession.CanRecordLogs = false;
            replay.BattleDirector.Init();
            for (int i = 0; i < 2000 && replay.BattleDirector.Stage != BattleDirectorStage.Finished; i++)
                replay.Tick(0.1f);

            var director = replay.BattleDirector;
            Assert.Equal(BattleDirectorStage.Finished, director.Stage);
            Assert.Equal(result.destruction, director.GetDestructionDonePercent());
            Assert.Equal(result.attackerWon, director.AttackerWon);
            Assert.Equal(recorded.TimeSinceStart, director.TimeSinceStart);
            Assert.Equal(Squad.SquadSpendState.Spent, replay.AttackerState.SquadsGiven[1].State);
        }

        /// <summary>Visiting a player shows their village as the server sends it, peacefully: no battle, their buildings, and leaving takes the given way out.</summary>
        [Fact]
        public void AVisitShowsTheOtherVillagePeacefullyAndLeavesByItsExit()
        {
            var to = ProtoInput.FromBytes<PlayerTO>(Village().PopulateToTO().ToBytes(), Config.GameHandle.Root);
            var visitor = Fresh.Start(new GameConfig { buildings = new[] { new BuildingTemplate { id = "hut", hp = 60, width = 2, height = 2 } } });
            visitor.Load(true);
            // As GetPlayerCommand does with the server's answer.
            var visited = new PlayerProfile();
            visited.PopulateFromTO(to, false, true);
            bool left = false;
            var setup = new VisitWorldSetup(to.villageLayout, visited) { ExitOverride = () => left = true };
            var world = TileWorld.Primary = new TileWorld(setup);

            Assert.True(setup.IsPeaceful);
            Assert.Null(world.BattleDirector);
            Assert.Null(world.AttackerState);
            var huts = world.Entities.Entities.FindAll(e => e.TemplateAsBuilding != null);
            Assert.Equal(new[] { 10, 20, 30 }, huts.ConvertAll(e => e.Position.Tile.x).ToArray());
            Assert.All(huts, e => Assert.Same(world.Owners.UserOwner, e.Owner));
            Assert.Empty(visitor.World.Entities.Entities.FindAll(e => e.TemplateAsBuilding != null));
            for (int i = 0; i < 20; i++)
                world.Tick(0.1f);
            Assert.Equal(3, world.Entities.Entities.FindAll(e => e.TemplateAsBuilding != null && !e.Status.Dead).Count);
            world.WorldSession.OnEndOfSession();
            Assert.True(left);
        }
    }
}
