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
        [Fact]
        public void AFinishedPvPBattleIsSavedOnceWithItsResult()
        {
            var profile = Fresh.Start();
            profile.Load(true);
            Session.Instance.EventScores = new EventScores();
            var setup = new PVPWorldSetup("b1", profile.World.Factory.PopulateLayoutTO(null),
                new List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            setup.AdvancePvpBattleStage = true;
            setup.Rewards.LosingResources.Add(ResourceType.Honour, 7);
            profile.Records.BattleStreak = 3;
            var world = new TileWorld(setup);
            world.WorldSession.CanRecordLogs = false;

            // Retreating ends the battle; a second retreat and later ticks change nothing.
            world.BattleDirector.Retreat();
            world.BattleDirector.Retreat();
            world.Tick(0.1f);

            Assert.Equal(BattleDirectorStage.Finished, world.BattleDirector.Stage);
            Assert.Equal(BattleSaveState.Saving, world.BattleDirector.SaveState);
            Assert.Equal("b1", Assert.Single(profile.Records.RecentAttacks).battleId);
            Assert.Equal(7, profile.Resources.Get(ResourceType.Honour));
            Assert.Equal(0, profile.Records.BattleStreak);
        }
    }
}
