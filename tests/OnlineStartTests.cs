using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.torvinex.rpc.userservice;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The boot scene on the engine stand-in, online against the game-server stand-in, up to the home village and a building bought there.</summary>
    [Collection("Engine")]
    public class OnlineStartTests : OnlineGameTests
    {
        public OnlineStartTests(GameServerProcess server) : base(server)
        {
        }

        /// <summary>Loads Main online with the data folder and runs frames in real time until the home village shows its HUD.</summary>
        void Boot()
        {
            server.StartGame(dataPath);
            Assert.True(Frames(() => TileWorld.Primary != null && WorldView.Current != null && WorldView.Current.HudUi != null
                && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
            Assert.Null(App.Instance.Errors.Incident);
            var auth = typeof(WolfNetwork).GetProperty("authenticator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Session.Instance.Network);
            Assert.NotNull(((Authenticator)auth).AuthTicket);
            Assert.Equal(WolfNetwork.WolfNetworkStatus.Queueing, Session.Instance.Network.Status);
        }

        static string[] Buildings()
        {
            return TileWorld.Primary.Entities.Entities.Where(e => !e.IsRemoved && e.TemplateAsBuilding != null)
                .Select(e => e.TemplateAsBuilding.id).OrderBy(id => id).ToArray();
        }

        static bool QueueEmpty()
        {
            var fields = new System.Collections.Generic.Dictionary<string, string>();
            Session.Instance.Network.AddLogFields(fields);
            return !fields.ContainsKey("networkQueueLength");
        }

        [Fact]
        public void OnlineStartLogsInSyncsTheStartVillageAndABuildingIsBoughtAndKeptOnTheServer()
        {
            Boot();
            string clide = DeviceSettings.AuthClide;
            Assert.False(string.IsNullOrEmpty(clide));
            Assert.Contains(server.Lines, l => l.Contains("New player " + clide));
            var start = Config.Shared.GetCampaignLevelById(Config.GetDefaultVillageId());
            Assert.Equal(start.layout.entities.Select(e => e.entityId).OrderBy(id => id), Buildings());
            Assert.Same(Session.Instance.Profile.World, TileWorld.Primary);

            // Placed as host/Program.cs's build command does: a free spot near the view's centre, committed in the editor.
            var template = Config.Shared.GetBuildingById("gold-mine");
            var world = TileWorld.Primary;
            var before = world.Entities.Entities.ToList();
            var tile = TileWorldUtils.FindFreeSpaceToFit(world, WorldView.Current.GetGroundPointFromScreenCenter(), template, null);
            world.Editor.StartPlacement(template, tile);
            world.Editor.CommitEditMode();
            var mine = world.Entities.Entities.Except(before).SingleOrDefault(e => !e.IsRemoved && e.TemplateAsBuilding == template);
            Assert.NotNull(mine);
            Assert.True(mine.Building.BeingBuilt);
            // The answer has come back OK once the queue is empty and the network is queueing again (not shut down).
            Assert.True(Frames(() => QueueEmpty() && Session.Instance.Network.Status == WolfNetwork.WolfNetworkStatus.Queueing
                && server.Lines.Any(l => l.StartsWith("wolfservice batch") && l.Contains("BuyBuilding")), 20));
            Assert.Null(App.Instance.Errors.Incident);
            int id = mine.Id;
            var tilePos = mine.Position.Tile;
            EngineHost.SendApplicationQuit();

            // A restart on the same data folder logs back in to the same account, whose village now holds the mine, still being built.
            Boot();
            Assert.Equal(clide, DeviceSettings.AuthClide);
            Assert.Single(server.Lines, l => l.Contains("New player " + clide));
            var again = TileWorld.Primary.Entities.Entities.Single(e => e.Id == id);
            Assert.Same(template, again.TemplateAsBuilding);
            Assert.Equal(tilePos, again.Position.Tile);
            Assert.True(again.Building.BeingBuilt);
            EngineHost.SendApplicationQuit();
        }

        [Fact]
        public void GoldHarvestedAndSpentOnAnUpgradeIsKeptOnTheServerWhichRefusesAnUpgradeThePlayerCannotPay()
        {
            Boot();
            var gold = com.torvinex.wolf.config.ResourceType.Gold;
            var profile = Session.Instance.Profile;
            TileEntity Start(string id) { return TileWorld.Primary.Entities.Entities.Single(e => !e.IsRemoved && e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == id); }
            var mine = Start("gold-mine");
            var castle = Start("castle");
            int seeded = profile.Resources.Get(gold);
            Assert.Equal((int)Config.Shared.globals.seededGold, seeded);

            // The mine makes gold from the village's load on; a press on it harvests what it has made.
            var harvester = mine.FindComponent<ResourceHarvestEntity>();
            Assert.True(Frames(() => harvester.GetResourceAmountForTime(ServerTime.Instance.GetCurrentTime()) >= 2, 20));
            Assert.True(harvester.PressedOnCanvasView());
            int harvested = profile.Resources.Get(gold) - seeded;
            Assert.True(harvested >= 2);

            // Upgraded as the world editor does, once the requirements (the gold among them) pass.
            var target = Config.Shared.GetBuildingById("gold-mine-2");
            bool upgrading = false;
            Requirements.Act(target, r => { if (upgrading = r.Success) StartUpgradeBuildingCommand.CreateAndEnqueue(mine.Building, target); });
            Assert.True(upgrading);
            Assert.Equal(seeded + harvested - target.cost.amount, profile.Resources.Get(gold));

            // The castle's next level costs more than is left: queued without the requirements, the client starts it, the server refuses it.
            var castle2 = Config.Shared.GetBuildingById("castle-2");
            Assert.True(castle2.cost.amount > profile.Resources.Get(gold));
            StartUpgradeBuildingCommand.CreateAndEnqueue(castle.Building, castle2);
            Assert.True(Frames(() => QueueEmpty() && Session.Instance.Network.Status == WolfNetwork.WolfNetworkStatus.Queueing
                && server.Lines.Any(l => l.StartsWith("refused UpgradeBuilding") && l.Contains("castle-2")), 20));
            Assert.Null(App.Instance.Errors.Incident);
            int shown = profile.Resources.Get(gold);
            EngineHost.SendApplicationQuit();

            // After a restart the Sync gives the gold as it was shown, the mine still upgrading and the castle untouched.
            Boot();
            Assert.Equal(shown, Session.Instance.Profile.Resources.Get(gold));
            var mineAgain = TileWorld.Primary.Entities.Entities.Single(e => e.Id == mine.Id);
            Assert.True(mineAgain.Building.WorkInProgress);
            Assert.Same(target, mineAgain.Building.UpgradeTarget);
            Assert.False(Start("castle").Building.WorkInProgress);
            EngineHost.SendApplicationQuit();
        }
    
        /// <summary>The home village's HUD shows again, in a session after the one given.</summary>
        static bool HomeAfter(Session before)
        {
            return Session.HasInstance && Session.Instance != before && WorldView.Current != null && WorldView.Current.HudUi is CanvasHud && !Transition.Transitioning;
        }

        [Fact]
        public void TheConsolesConflictDialogKeepsThisVillageOrLogsInAsTheOtherOfTheLoginsConflicts()
        {
            // The console runs for players with the server's debug flag; the other village is a player of another data folder.
            string otherData = dataPath + "-other";
            try
            {
                using (var debugServer = new GameServerProcess("--debug"))
                {
                    debugServer.StartGame(otherData);
                    Assert.True(Frames(() => HomeAfter(null), 60));
                    string other = DeviceSettings.AuthClide, otherName = Session.Instance.Profile.Name;
                    EngineHost.SendApplicationQuit();

                    debugServer.StartGame(dataPath);
                    Assert.True(Frames(() => HomeAfter(null) && JBConsole.instance, 60));
                    string mine = DeviceSettings.AuthClide;
                    for (int choice = 0; choice < 2; choice++)
                    {
                        LogAndConfigTests.OpenConsole();
                        UICamera.Click(GameObject.Find("JBConsole/Menu/test/Conflict Dialog"));
                        if (choice == 1)
                        {
                            // The conflicts a login hands over (the stand-in's sign-in stays signed out, so it never does): the other account tied to the same Facebook id.
                            Session.Instance.ProfileConflicts = new System.Collections.Generic.List<LoginConflict>
                            {
                                new LoginConflict { type = LoginBy.CINTA, clide = mine },
                                new LoginConflict { type = LoginBy.FACEBOOK, clide = other, name = otherName, level = 1 }
                            };
                        }
                        EngineHost.Run(5);
                        Assert.Equal(choice == 0 ? "" : otherName, StartTests.Text("ProfileConflictDialog(Clone)/NameLabel"));
                        Assert.Equal(choice == 0 ? "Level 0" : "Level 1", StartTests.Text("ProfileConflictDialog(Clone)/LevelLabel"));
                        var before = Session.Instance;
                        // The restart logs in once: the stopped session is not found again.
                        var errors = new StringWriter();
                        var console = Console.Error;
                        Console.SetError(errors);
                        try
                        {
                            StartTests.Click(choice == 0 ? "ProfileConflictDialog(Clone)/KeepButton" : "ProfileConflictDialog(Clone)/TakeOtherButton");
                            Assert.True(Frames(() => HomeAfter(before) && JBConsole.instance, 60));
                        }
                        finally
                        {
                            Console.SetError(console);
                        }
                        Assert.DoesNotContain("#150", errors.ToString());
                        Assert.Equal(choice == 0 ? mine : other, Session.Instance.Profile.Clide);
                        Assert.Null(App.Instance.Errors.Incident);
                    }
                }
            }
            finally
            {
                if (Directory.Exists(otherData)) Directory.Delete(otherData, true);
            }
        }
    }
}
