using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using Xunit;

namespace Tests
{
    /// <summary>A battle as the game plays it: the debug setup from the player's own village, squads deployed from their buttons, troops fighting to the end.</summary>
    [Collection("Engine")]
    public class BattleTests : System.IDisposable
    {
        public void Dispose()
        {
            TileWorld.Primary = null;
        }

        static TileWorld Battle(int seconds, float troopDamage, bool wall)
        {
            var hit = new AbilityTemplate { id = "hit", range = new FloatRange { max = 1.5f }, cooldown = 0.5f, damage = new DamageInfo { min = troopDamage, max = troopDamage } };
            var config = new GameConfig
            {
                abilities = new[] { hit, new AbilityTemplate { id = "blast", areaRange = new FloatRange { max = 2f }, damage = new DamageInfo { min = 100, max = 100 } } },
                spells = new[] { new SpellTemplate { id = "bolt", mana = 6, abilities_id = new[] { "blast" } } },
                titanUpgradePaths = new[] { new TitanUpgradePath { id = "firepath", levels = new[] { new TitanUpgradePathLevel(), new TitanUpgradePathLevel { spellLevels = new uint[] { 1 } } } } },
                titans = new[]
                {
                    new TitanTemplate { id = "fire", startingMana = 10, maxMana = 20, spells_id = new[] { "bolt" }, upgradePath_id = "firepath", battleTroop_id = "grunt" },
                    // No battle troop and no troop-unlock building: nothing can cast its spells.
                    new TitanTemplate { id = "mute", startingMana = 10, maxMana = 20, spells_id = new[] { "bolt" }, upgradePath_id = "firepath" },
                },
                troops = new[] { new TroopTemplate { id = "grunt", hp = 100, speed = 3f, physicalRadius = 0.3f, abilities_id = new[] { "hit" } } },
                banners = new[] { new BannerTemplate { id = "flag", numTroopSlots = 2 } },
                buildings = new[]
                {
                    new BuildingTemplate { id = "hut", hp = 50, width = 2, height = 2, goldStorage = 1000 },
                    new BuildingTemplate { id = "wall", hp = 50, width = 1, height = 1, tags = new[] { "wall" } },
                },
            };
            var profile = Fresh.Start(config);
            Config.WorldConfig.battleSecondsGiven = seconds;
            profile.Load(true);
            var home = profile.World;
            home.Factory.Add(Config.Shared.GetBuildingById("hut"), home.Owners.UserOwner, home.Factory.GenerateId(), 10, 10);
            if (wall)
                home.Factory.Add(Config.Shared.GetBuildingById("wall"), home.Owners.UserOwner, home.Factory.GenerateId(), 30, 30);
            profile.Resources.Set(ResourceType.Gold, 400);
            profile.Troops.SaveBattleSetup(new BattleSetupTO { squads = new[] { new BattleSquadTO { squardId = 1, deployType = BattleSquadTO.DeployType.TroopPortal, troopConfigId = "grunt", bannerConfigId = "flag" } } });

            // As OfflineLogin's BattleSelf start: a debug battle against the player's own village.
            var setup = (BattleWorldSetup)typeof(UserProfile).Assembly.GetType("comms.AttackPlayerCommand").GetMethod("CreateDebugBattleSetup")
                .Invoke(null, new object[] { profile, false, null });
            setup.PopulateRewardsForBattleStreak(profile.Records.BattleStreak);
            setup.BattleIntro = false;
            var world = TileWorld.Primary = new TileWorld(setup);
            world.WorldSession.CanRecordLogs = false;
            world.BattleDirector.Init();
            return world;
        }

        static void Deploy(TileWorld world, int x, int y)
        {
            var button = new UnityEngine.GameObject().AddComponent<DeployTroopButton>();
            button.SetSquad(world.AttackerState.SquadsGiven[0], 0);
            Assert.True(button.TryDeploy(new TilePosition(x, y)));
        }

        static void Run(TileWorld world, float seconds)
        {
            for (float t = 0; t < seconds && world.BattleDirector.Stage != BattleDirectorStage.Finished; t += 0.1f)
                world.Tick(0.1f);
        }

        /// <summary>The squad walks to the hut and razes it; the wall left standing does not count, so the battle ends won.</summary>
        [Fact]
        public void DeployedTroopsDestroyTheVillageAndWinWithItsLoot()
        {
            var world = Battle(120, 10, true);
            var director = world.BattleDirector;
            Assert.Equal(BattleDirectorStage.NotStarted, director.Stage);
            Assert.Equal(1, director.DestructionAvaviable);

            Deploy(world, 5, 5);
            Run(world, 60);

            Assert.Equal(BattleDirectorStage.Finished, director.Stage);
            Assert.Equal(100, director.GetDestructionDonePercent());
            Assert.True(director.UserWon);
            Assert.Equal(400, director.StolenResources.Get(ResourceType.Gold));
            Assert.True(director.TimeSinceStart < 60f);
            Assert.Contains(world.Entities.Entities, e => EntityConfigUtils.IsWall(e.Template) && !e.Status.Dead);
            Assert.Equal(Squad.SquadSpendState.Spent, world.AttackerState.SquadsGiven[0].State);
        }

        [Fact]
        public void TimeRunningOutEndsTheBattleLostWhenTooLittleWasDestroyed()
        {
            var world = Battle(5, 0.1f, false);
            Deploy(world, 5, 5);
            Run(world, 60);

            var director = world.BattleDirector;
            Assert.Equal(BattleDirectorStage.Finished, director.Stage);
            Assert.InRange(director.TimeSinceStart, 5f, 5.2f);
            Assert.Equal(0, director.GetDestructionDonePercent());
            Assert.False(director.UserWon);
        }

        [Theory]
        [InlineData("fire", true)]
        [InlineData("mute", false)]
        public void ATitansSpellCastOnTheVillageDestroysItOnlyWhenItCanBeCast(string titan, bool cast)
        {
            var world = Battle(120, 0, false);
            // As the deployer's titan browser does, then the spells bar's button for the titan's first spell.
            world.AttackerState.ChangeTitan(Config.Shared.GetTitanById(titan), 1, null);
            var button = new UnityEngine.GameObject().AddComponent<DeploySpellButton>();
            button.SetSpell(world, TitanUtils.GetSpells(world.Setup.TitanGiven, 1, null)[0], 0);
            Assert.True(button.TryDeploy(new TilePosition(11, 11)));
            Run(world, 1);

            var director = world.BattleDirector;
            Assert.Equal(cast ? BattleDirectorStage.Finished : BattleDirectorStage.NotStarted, director.Stage);
            Assert.Equal(cast, director.UserWon);
            Assert.Equal(cast ? 4 : 10, world.AttackerState.Mana);
            Assert.Equal(Squad.SquadSpendState.NotSpent, world.AttackerState.SquadsGiven[0].State);
        }
    }
}
