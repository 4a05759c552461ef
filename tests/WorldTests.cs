/*
 * Tests the home village in two ways. One set builds a small config (a castle at 0,0 with one
 * builder, towers limited by castle level, walls and a rock) through Village and Put, then calls
 * WorldEditor and the building commands directly; the editor's moves stay pending until they are
 * committed. The other set starts the shipped game offline and works through touches and HUD
 * clicks, always ending with StartTests.Stop in a finally. Building work finishes by moving the
 * server time forward in debug minutes, and every such shift is undone in a finally. The last fact
 * saves the village to a temporary folder and compares it with a fresh load.
 */
using System;
using System.IO;
using System.Linq;
using com.torvinex.wolf.config;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The home village: moving and placing buildings in edit mode, work finishing with time, and the offline save.</summary>
    [Collection("Engine")]
    public class WorldTests
    {
        /// <summary>
        /// Builds a gold cost through Fresh.Res.
        /// </summary>
        static Resource Gold(int amount) { return Fresh.Res(ResourceType.Gold, amount); }

        /// <summary>An empty 40x40 village with a castle (one builder) at 0,0; towers are limited per castle level.</summary>
        static UserProfile Village()
        {
            // The tower limits are indexed by castle level: level 1 allows 1 tower and level 2
            // allows 2, which the placement and upgrade facts depend on. The costs used below:
            // tower 50 gold over 60 s, tower2 200 gold over 3600 s and needing a free builder,
            // castle2 100 gold over 600 s, wall2 30 gold, and rock removal 10 gold over 30 s.
            var profile = Fresh.Start(new GameConfig
            {
                globals = new Globals { timeSkipMin = 10, timeSkipHour = 40, timeSkipDay = 100, timeSkipWeek = 300 },
                upgradePaths = new[] { new UpgradePath { id = "keep", maximumPerCastleLevel = new[] { 1 } }, new UpgradePath { id = "towers", maximumPerCastleLevel = new[] { 0, 1, 2 } }, new UpgradePath { id = "walls" } },
                requirements = new RequirementTemplate[] { new FreeBuilderRequirement { id = "builder" } },
                buildings = new[]
                {
                    new BuildingTemplate { id = "castle", upgradePath_id = "keep", level = 1, width = 3, height = 3, type = BuildingType.Castle, providesBuilder = 1, goldStorage = 5000 },
                    new BuildingTemplate { id = "castle2", upgradePath_id = "keep", level = 2, width = 3, height = 3, type = BuildingType.Castle, providesBuilder = 1, goldStorage = 5000, upgradeSecs = 600, cost = Gold(100) },
                    new BuildingTemplate { id = "tower", upgradePath_id = "towers", level = 1, width = 2, height = 2, upgradeSecs = 60, cost = Gold(50) },
                    new BuildingTemplate { id = "tower2", upgradePath_id = "towers", level = 2, width = 2, height = 2, upgradeSecs = 3600, cost = Gold(200), requirement_id = "builder" },
                    new BuildingTemplate { id = "wall", upgradePath_id = "walls", level = 1, width = 1, height = 1, tags = new[] { "wall" } },
                    new BuildingTemplate { id = "wall2", upgradePath_id = "walls", level = 2, width = 1, height = 1, tags = new[] { "wall" }, cost = Gold(30) },
                    new BuildingTemplate { id = "rock", width = 1, height = 1, tags = new[] { "obstacle" }, cost = Gold(10), upgradeSecs = 30 },
                },
            });
            // The profile is loaded before the castle is placed, so the castle is added to the
            // loaded world, and only then is gold set to 1000.
            profile.Load(true);
            Put(profile, "castle", 0, 0);
            profile.Resources.Set(ResourceType.Gold, 1000);
            return profile;
        }

        static TileEntity Put(UserProfile profile, string id, int x, int y)
        {
            var world = profile.World;
            // Each building gets a fresh id from the factory and belongs to the user's owner.
            return world.Factory.Add(Config.Shared.GetBuildingById(id), world.Owners.UserOwner, world.Factory.GenerateId(), x, y);
        }

        static TileEntity At(UserProfile profile, int x, int y)
        {
            var tile = profile.World.Tiles.Get(x, y);
            // Returns null when the tile has no placed building, so a check on an old position
            // fails once the building has moved off it.
            return tile != null && tile.HasPlacedBuilding ? tile.BuildingEntity : null;
        }

        /// <summary>
        /// Leaves the editor in edit mode with the move pending; the caller decides whether to
        /// commit, cancel or drag again. Offsets are given in tiles from the building's current
        /// position.
        /// </summary>
        static void Drag(WorldEditor editor, TileEntity entity, int dx, int dy)
        {
            editor.StartEditMode();
            editor.Select(entity);
            editor.StartMoving(Vector3.zero);
            editor.UpdateMoving(new Vector3(dx, dy, 0f));
            editor.StopMoving();
        }

        /// <summary>
        /// For the 2x2 tower at 10,10 on the 40-wide map, an offset of 28 puts its far edge on tile
        /// 39, while 29 would reach 40; -10 reaches column 0 and -11 would reach -1. The offset 2,1
        /// puts it on 12-13 by 11-12, which overlaps the other tower at 13,11.
        /// </summary>
        [Theory]
        [InlineData(5, 5, true)]
        [InlineData(-10, 0, true)]
        [InlineData(28, 28, true)]
        [InlineData(2, 1, false)]
        [InlineData(-11, 0, false)]
        [InlineData(29, 0, false)]
        public void AMoveCommitsOnlyOntoFreeTilesInsideTheMapElseCancelPutsItBack(int dx, int dy, bool valid)
        {
            var profile = Village();
            var tower = Put(profile, "tower", 10, 10);
            var other = Put(profile, "tower", 13, 10);
            var editor = profile.World.Editor;

            Drag(editor, tower, dx, dy);

            Assert.Equal(valid, editor.CanCommitEditMode());
            editor.CommitEditMode();
            // A commit that cannot go through leaves edit mode on, so the pending move can still
            // be cancelled.
            Assert.Equal(!valid, editor.EditMode);
            if (!valid)
            {
                editor.CancelEditMode();
                Assert.False(editor.EditMode);
            }
            var tile = valid ? new TilePosition(10 + dx, 10 + dy) : new TilePosition(10, 10);
            Assert.Equal(tile.x, tower.Position.Tile.x);
            Assert.Equal(tile.y, tower.Position.Tile.y);
            // The tile at +1,+1 is the tower's far corner, so this checks that it covers all of
            // its 2x2 footprint.
            Assert.Same(tower, At(profile, tile.x + 1, tile.y + 1));
            Assert.Same(other, At(profile, 14, 11));
            // After a valid move the old origin is free; after a cancel the tower is back on it.
            Assert.Equal(valid ? null : tower, At(profile, 10, 10));
        }

        [Fact]
        public void DroppingABuildingOntoOneOfTheSameSizeSwapsTheirPlaces()
        {
            var profile = Village();
            var tower = Put(profile, "tower", 10, 10);
            var other = Put(profile, "tower", 13, 10);
            var editor = profile.World.Editor;

            // Dropping the tower exactly on the other tower of the same size counts as two
            // changes, one for each building.
            Drag(editor, tower, 3, 0);

            Assert.True(editor.CanCommitEditMode());
            Assert.Equal(2, editor.GetNumberOfChanges());
            editor.CommitEditMode();
            Assert.Same(other, At(profile, 10, 10));
            Assert.Same(other, At(profile, 11, 11));
            Assert.Same(tower, At(profile, 13, 10));
            Assert.Same(tower, At(profile, 14, 11));
        }

        [Fact]
        public void ABuildingLeftOnTakenTilesSettlesOnceTheyAreFreedElseAutoResolveFindsItRoom()
        {
            var profile = Village();
            var tower = Put(profile, "tower", 10, 10);
            var other = Put(profile, "tower", 13, 10);
            var editor = profile.World.Editor;

            Drag(editor, tower, 2, 1);
            // Moving the other tower to 23,20 frees the tiles that the pending tower was
            // overlapping, so the whole edit can now commit without moving the tower again.
            Drag(editor, other, 10, 10);
            Assert.True(editor.CanCommitEditMode());
            Assert.Same(tower, At(profile, 13, 12));

            // A further 20 tiles to the left would put the tower at x -8, off the map.
            Drag(editor, tower, -20, 0);
            Assert.False(editor.CanCommitEditMode());
            // Auto-resolve commits and ends edit mode; the tower lands at x 0 with no particular
            // row, which is why the check below uses its own y.
            Assert.True(editor.AutoResolveAndCommit());
            Assert.False(editor.EditMode);
            Assert.Equal(0, tower.Position.Tile.x);
            Assert.Same(tower, At(profile, 1, tower.Position.Tile.y + 1));
            Assert.Same(other, At(profile, 23, 20));
        }

        /// <summary>
        /// The cases are: 10,10 is free and bought there; 1,1 overlaps the 3x3 castle and ends up
        /// at 3,0; an existing tower hits the level-1 limit of one; 30 gold cannot pay the 50.
        /// Refused cases are marked by -1 for the built position.
        /// </summary>
        [Theory]
        [InlineData(1000, false, 10, 10, 10, 10)]
        [InlineData(1000, false, 1, 1, 3, 0)]
        [InlineData(1000, true, 10, 10, -1, -1)]
        [InlineData(30, false, 10, 10, -1, -1)]
        public void APlacedBuildingIsBoughtAtAFreeSpotWithinTheCastleLimitAndCost(int gold, bool haveOne, int x, int y, int builtX, int builtY)
        {
            var profile = Village();
            if (haveOne) Put(profile, "tower", 30, 30);
            profile.Resources.Set(ResourceType.Gold, gold);
            var editor = profile.World.Editor;

            editor.StartPlacement(Config.Shared.GetBuildingById("tower"), new TilePosition(x, y));
            editor.CommitEditMode();

            // Even when it is refused, the commit drops the placeholder and leaves edit mode.
            Assert.Null(editor.PlacingEntity);
            Assert.False(editor.EditMode);
            var towers = profile.World.Entities.Entities.Where(t => !t.IsRemoved && t.TemplateAsBuilding != null && t.TemplateAsBuilding.id == "tower").ToList();
            Assert.Equal((haveOne ? 1 : 0) + (builtX >= 0 ? 1 : 0), towers.Count);
            Assert.Equal(builtX >= 0 ? gold - 50 : gold, profile.Resources.Get(ResourceType.Gold));
            if (builtX < 0) return;
            var built = At(profile, builtX + 1, builtY + 1);
            Assert.Equal(builtX, built.Position.Tile.x);
            Assert.Equal(builtY, built.Position.Tile.y);
            // A bought tower starts under construction with a real positive id, and is no longer a
            // placeholder.
            Assert.True(built.Building.BeingBuilt);
            Assert.True(built.Id > 0);
            Assert.False(built.Selectable.Placeholder);
        }

        [Theory]
        [InlineData(90, true)]
        [InlineData(89, false)]
        public void SelectedWallsUpgradeTogetherOnlyWhenAllCanBePaidAndStaySelected(int gold, bool upgraded)
        {
            var profile = Village();
            profile.Resources.Set(ResourceType.Gold, gold);
            var editor = profile.World.Editor;
            var walls = new[] { Put(profile, "wall", 10, 10), Put(profile, "wall", 11, 10), Put(profile, "wall", 12, 10) };
            Array.ForEach(walls, w => editor.AddSelection(w));

            // Three walls at 30 gold each make 90, so 89 gold is one short and none of them
            // upgrade.
            Assert.Equal(90, editor.GetBatchUpgradeCost().amount);
            editor.PerformBatchUpgrade();
            // One world tick is run after the batch upgrade before its effect is checked.
            profile.World.Tick(TileWorld.TICK_DELTA_TIME);

            Assert.Equal(upgraded ? 0 : gold, profile.Resources.Get(ResourceType.Gold));
            var now = new[] { At(profile, 10, 10), At(profile, 11, 10), At(profile, 12, 10) };
            Assert.All(now, w => Assert.Equal(upgraded ? "wall2" : "wall", w.TemplateAsBuilding.id));
            // The upgraded walls keep their ids, and the selection now holds their new
            // Selectables.
            Assert.Equal(now.Select(w => w.Id), walls.Select(w => w.Id));
            Assert.Equal(now.Select(w => w.Selectable).OrderBy(s => s.Entity.Id), editor.Selections.OrderBy(s => s.Entity.Id));
        }

        [Fact]
        public void UpgradesFinishOnlyWithTimeAndBusyTheBuilderMeanwhile()
        {
            var profile = Village();
            var castle = profile.EntitiesOwner.Castle;
            var tower = Put(profile, "tower", 10, 10);
            var tower2 = Config.Shared.GetBuildingById("tower2");
            // Requirements.Act calls back with the result; only a successful result enqueues the
            // upgrade, and the assignment inside the if records that success as the return value.
            bool Upgrade(TileEntity entity, BuildingTemplate target)
            {
                bool done = false;
                Requirements.Act(target, r => { if (done = r.Success) StartUpgradeBuildingCommand.CreateAndEnqueue(entity.Building, target); });
                return done;
            }
            bool CanBuildTower() { return Requirements.EvalBuilding(new RequirementContext(profile, Config.Shared.GetBuildingById("tower"))).Passed; }

            // The village already has one tower and the castle is at level 1, so a second tower is
            // not allowed yet.
            Assert.False(CanBuildTower());
            Assert.True(Upgrade(castle, Config.Shared.GetBuildingById("castle2")));
            // Starting the same castle upgrade again leaves gold at 1000 - 100 = 900, so the
            // repeated start costs nothing.
            StartUpgradeBuildingCommand.CreateAndEnqueue(castle.Building, Config.Shared.GetBuildingById("castle2"));
            Assert.Equal(900, profile.Resources.Get(ResourceType.Gold));
            // tower2 needs a free builder, and the castle's only builder is busy with the castle.
            Assert.False(Upgrade(tower, tower2));
            Assert.False(castle.Building.CanFinishWork());
            Assert.Equal(1, profile.CastleLevel);

            // Eleven minutes is more than the castle's 600 seconds; the shift is undone in the
            // finally so that later tests see the normal clock.
            ServerTime.Instance.AddDebugMinutes(11);
            try
            {
                Assert.True(castle.Building.CanFinishWork());
                Assert.True(FinishBuildingWorkCommand.Enqueue(castle.Building));
            }
            finally
            {
                ServerTime.Instance.AddDebugMinutes(-11);
            }

            // Finishing replaces the castle with a new castle2 entity that keeps the same id.
            var castle2 = castle.Building.ReplacedBy;
            Assert.True(castle.IsRemoved);
            Assert.Equal("castle2", castle2.TemplateAsBuilding.id);
            Assert.Equal(castle.Id, castle2.Id);
            // The tile at 2,2 is the far corner of the 3x3 castle at 0,0.
            Assert.Same(castle2, At(profile, 2, 2));
            Assert.Equal(2, profile.CastleLevel);
            Assert.False(FinishBuildingWorkCommand.Enqueue(castle2.Building));
            Assert.True(CanBuildTower());
            Assert.True(Upgrade(tower, tower2));
            // The tower2 upgrade costs 200, taking gold from 900 to 700 and using the single
            // builder.
            Assert.Equal(700, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(1, profile.EntitiesOwner.NumBuildersInUse);
        }

        [Theory]
        [InlineData(false, 40)]
        [InlineData(true, 5)]
        public void PayingToSkipFinishesTheWorkAtOnceForItsTimeCost(bool obstacle, int premium)
        {
            var profile = Village();
            var entity = Put(profile, obstacle ? "rock" : "tower", 10, 10);
            profile.Resources.Set(ResourceType.Premium, 100);
            StartUpgradeBuildingCommand.CreateAndEnqueue(entity.Building, obstacle ? null : Config.Shared.GetBuildingById("tower2"));
            Assert.Equal(obstacle ? 990 : 800, profile.Resources.Get(ResourceType.Gold));

            Assert.True(PayToSkipBuildingWorkCommand.Enqueue(entity.Building));

            Assert.Equal(100 - premium, profile.Resources.Get(ResourceType.Premium));
            // Skipping finishes the work at once: the tower is replaced by its upgrade and the
            // rock is removed, so the old entity counts as removed in both cases.
            Assert.True(entity.IsRemoved);
            Assert.False(entity.Building.WorkInProgress);
            var now = At(profile, 10, 10);
            Assert.Equal(obstacle ? null : entity.Building.ReplacedBy, now);
            if (!obstacle) Assert.Equal(entity.Id, now.Id);
            // Once the work is done, a second skip is refused.
            Assert.False(PayToSkipBuildingWorkCommand.Enqueue(entity.Building));
        }

        /// <summary>A touch at the screen point as the host makes it: press (over the UI widget there, if any), a few frames, release.</summary>
        static void Touch(Vector3 point, Vector3? moveTo = null)
        {
            // The raycast decides whether the press goes to a UI widget; if nothing is hit, the
            // hover is cleared so the touch reaches the world.
            UICamera.hoveredObject = UICamera.Raycast(point) ? UICamera.hoveredObject : null;
            Input.Press(point);
            // A drag is held for 20 frames before moving, then eased to the target in 10 steps of
            // one frame each; a plain touch is held for 3 frames.
            EngineHost.Run(moveTo == null ? 3 : 20);
            for (int i = 1; moveTo != null && i <= 10; i++)
            {
                Input.Move(Vector3.Lerp(point, moveTo.Value, i / 10f));
                EngineHost.Run(1);
            }
            Input.Release();
            EngineHost.Run(2);
        }

        static Vector3 ScreenPoint(Vector3 tile)
        {
            // Tile coordinates go to view space, then through the world camera to a screen point.
            return WorldView.Current.Camera.theCamera.WorldToScreenPoint(TileViewUtils.ModelToView(tile));
        }

        [Fact]
        public void InTheShippedVillageATouchSelectsTheHudUpgradesAndAHeldDragMovesOnceCommitted()
        {
            try
            {
                StartTests.StartOffline();
                var editor = TileWorld.Primary.Editor;
                var profile = Session.Instance.Profile;
                var mine = TileWorld.Primary.Entities.Entities.First(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "gold-mine");
                var tower = TileWorld.Primary.Entities.Entities.First(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "archer-tower");

                // A touch on a mine holding gold harvests it; on an empty one it selects.
                Touch(ScreenPoint(mine.CenterPosition));
                // The first touch may harvest a mine that holds gold rather than select it, so a
                // second touch is made if nothing got selected.
                if (!editor.IsSelected(mine)) Touch(ScreenPoint(mine.CenterPosition));
                Assert.True(editor.IsSelected(mine));
                // Gold is read after any harvest, so only the 400 upgrade cost shows in the
                // difference.
                int gold = profile.Resources.Get(ResourceType.Gold);
                var upgradeButton = GameObject.Find("UI Root/CanvasHud(Clone)/Contexts/Upgrade/UpgradeButton");
                Assert.NotNull(upgradeButton);
                UICamera.Click(upgradeButton);
                EngineHost.Run(2);
                Assert.Equal("gold-mine-2", mine.Building.UpgradeTarget.id);
                Assert.Equal(gold - 400, profile.Resources.Get(ResourceType.Gold));

                ServerTime.Instance.AddDebugMinutes(1);
                try
                {
                    // Ninety frames run with the clock a minute ahead, so the upgrade can finish
                    // and its dialog can appear.
                    EngineHost.Run(90);
                }
                finally
                {
                    ServerTime.Instance.AddDebugMinutes(-1);
                }
                Assert.IsType<UpgradedBuildingDialog>(RootUI.Instance.GetCurrentDialog());
                // The selection has moved to the gold-mine-2 entity that replaced the mine.
                Assert.Equal("gold-mine-2", editor.Selections.Single().Entity.TemplateAsBuilding.id);
                UICamera.Click(((UpgradedBuildingDialog)RootUI.Instance.GetCurrentDialog()).Dialog.CloseButton.gameObject);
                EngineHost.Run(30);
                Assert.False(RootUI.Instance.HasDialog);

                Vector3 from = tower.CenterPosition;
                // A held drag of 3 tiles along x enters edit mode; the tower only moves when the
                // overlay's Commit button is clicked.
                Touch(ScreenPoint(from), ScreenPoint(from + new Vector3(3f, 0f, 0f)));
                Assert.True(editor.EditMode);
                UICamera.Click(GameObject.Find("UI Root/WorldViewOverlay/WorldEditorUI(Clone)/CommitButton"));
                EngineHost.Run(2);
                Assert.False(editor.EditMode);
                Assert.Equal(from + new Vector3(3f, 0f, 0f), tower.CenterPosition);
                Assert.Same(tower, TileWorld.Primary.Tiles.Get((int)from.x + 3, (int)from.y).BuildingEntity);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        static TileEntity Shipped(string id)
        {
            // Removed entities are skipped, because a finished upgrade leaves the old entity in
            // the list next to its replacement.
            return TileWorld.Primary.Entities.Entities.First(e => !e.IsRemoved && e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == id);
        }

        /// <summary>Selects the entity by a touch and clicks the HUD's Upgrade.</summary>
        static void Upgrade(TileEntity entity)
        {
            Touch(ScreenPoint(entity.CenterPosition));
            // The assertion catches a touch that did not select, such as one that landed on
            // something else.
            Assert.True(TileWorld.Primary.Editor.IsSelected(entity));
            StartTests.Click("CanvasHud(Clone)/Contexts/Upgrade/UpgradeButton");
        }

        /// <summary>A minute passes for the building work, which finishes through the HUD.</summary>
        static void AMinuteLater()
        {
            // The clock shift is undone in the finally, so a failing run still leaves the normal
            // time for later tests.
            ServerTime.Instance.AddDebugMinutes(1);
            try
            {
                EngineHost.Run(90);
            }
            finally
            {
                ServerTime.Instance.AddDebugMinutes(-1);
            }
        }

        [Fact]
        public void InTheShippedVillageTheHudsChargeAndFinishNowArePaidForFirst()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                var tower = Shipped("archer-tower");
                int gold = profile.Resources.Get(ResourceType.Gold);

                // The tower's charge is paid in gold; the home village keeps no battle log, so nothing is logged as an error.
                Touch(ScreenPoint(tower.CenterPosition));
                var errors = new StringWriter();
                var console = Console.Error;
                // Console.Error is swapped only around the charge click and restored in the
                // finally, so the captured text covers just that click.
                Console.SetError(errors);
                try
                {
                    StartTests.Click("CanvasHud(Clone)/Contexts/Upgrade/ChargeButton");
                }
                finally
                {
                    Console.SetError(console);
                }
                // The tower's charge takes 40 gold.
                Assert.Equal(gold - 40, profile.Resources.Get(ResourceType.Gold));
                Assert.DoesNotContain("#51", errors.ToString());

                // Finish now is refused while the premium cannot pay for it; paid, the 20-second upgrade costs 2.
                Upgrade(tower);
                // With no premium, Skip shows the alert toast and the upgrade keeps going.
                profile.Resources.Set(ResourceType.Premium, 0);
                StartTests.Click("CanvasHud(Clone)/Contexts/Upgrade/SkipButton");
                Assert.Equal("Not enough Premium", StartTests.Text("AlertToast(Clone)/MessageLabel"));
                Assert.True(tower.Building.WorkInProgress);
                profile.Resources.Set(ResourceType.Premium, 50);
                StartTests.Click("CanvasHud(Clone)/Contexts/Upgrade/SkipButton");
                Assert.False(tower.Building.WorkInProgress);
                Assert.Equal(48, profile.Resources.Get(ResourceType.Premium));
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        [Fact]
        public void InTheShippedVillageTheHudsUpgradeRemovesTheRockWithAFreeBuilderAndTheSaveKeepsItGone()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                var rock = Shipped("rock");
                int gold = profile.Resources.Get(ResourceType.Gold);

                // With the one builder at work on the tower the removal is refused by the free-builder check.
                var tower = Shipped("archer-tower");
                Upgrade(tower);
                Upgrade(rock);
                Assert.False(rock.Building.WorkInProgress);
                Assert.Equal("No free builder", StartTests.Text("AlertToast(Clone)/MessageLabel"));
                // The tower is selected again and its work skipped, which frees the builder; the
                // dialog that opens is closed before going on.
                Touch(ScreenPoint(tower.CenterPosition));
                StartTests.Click("CanvasHud(Clone)/Contexts/Upgrade/SkipButton");
                EngineHost.Run(30);
                UICamera.Click(((BaseDialog)RootUI.Instance.GetCurrentDialog()).Dialog.CloseButton.gameObject);
                EngineHost.Run(30);

                Upgrade(rock);
                Assert.True(rock.Building.BeingRemoved);
                // The gold drop is the 300 tower upgrade plus the 50 rock removal; the tower's
                // skip was paid in premium.
                Assert.Equal(gold - 300 - 50, profile.Resources.Get(ResourceType.Gold));
                Assert.Equal(1, profile.EntitiesOwner.NumBuildersInUse);
                AMinuteLater();
                Assert.True(rock.IsRemoved);
                // The rock's tile is empty once the minute has passed, and the builder is free
                // again.
                Assert.Null(At(profile, 16, 26));
                Assert.Equal(0, profile.EntitiesOwner.NumBuildersInUse);
                Assert.Null(App.Instance.Errors.Incident);

                EngineHost.SendApplicationQuit();
                // Starting again on the same data folder loads the offline save, without the rock
                // and with the reduced gold.
                StartTests.StartOffline(EngineHost.DataPath);
                Assert.DoesNotContain(TileWorld.Primary.Entities.Entities, e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "rock");
                Assert.Equal(gold - 350, Session.Instance.Profile.Resources.Get(ResourceType.Gold));
            }
            finally
            {
                StartTests.Stop();
            }
        }

        [Fact]
        public void InTheShippedVillageTheBlacksmithUpgradesThroughItsDialogsAndTheUpgradedBarracksShowsItsTroop()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                // The blacksmith is bought through the shop's army category, and its placement is
                // committed from the editor overlay.
                StartTests.Click("CanvasHud(Clone)/Buttons/ShopButton");
                StartTests.Click("ShopDialog(Clone)/Grid/army");
                StartTests.Click("ShopCategoryDialog(Clone)/ScrollView/Grid/blacksmith");
                StartTests.Click("WorldViewOverlay/WorldEditorUI(Clone)/CommitButton");
                var blacksmith = Shipped("blacksmith");
                AMinuteLater();
                // Building the blacksmith ends in its upgraded dialog too, which has to be
                // continued before the HUD is used again.
                StartTests.Click("UpgradedBlacksmithDialog(Clone)/ContinueButton");
                EngineHost.Run(30);

                // The blacksmith's Upgrade opens its dialog, listing the troop level its next level unlocks; the dialog's Upgrade starts it.
                Upgrade(blacksmith);
                Assert.Same(blacksmith, Assert.IsType<UpgradeBlacksmithDialog>(RootUI.Instance.GetCurrentDialog()).Entity);
                Assert.Equal("Time to upgrade: 20s", StartTests.Text("UpgradeBlacksmithDialog(Clone)/Time"));
                Assert.Equal("400", StartTests.Text("UpgradeBlacksmithDialog(Clone)/UpgradeButton/Cost"));
                Assert.Equal("Level 2", StartTests.Text("UpgradeBlacksmithDialog(Clone)/Table/TroopLevelUnlockCell(Clone)/archer-2/LevelLabel"));
                StartTests.Click("UpgradeBlacksmithDialog(Clone)/UpgradeButton");
                Assert.False(RootUI.Instance.HasDialog);
                Assert.Equal("blacksmith-2", blacksmith.Building.UpgradeTarget.id);
                AMinuteLater();
                Assert.IsType<UpgradedBlacksmithDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Equal("Archer", StartTests.Text("UpgradedBlacksmithDialog(Clone)/Table/TroopLevelUnlockCell(Clone)/archer-2/Name"));
                StartTests.Click("UpgradedBlacksmithDialog(Clone)/ContinueButton");
                EngineHost.Run(30);

                // The barracks' next level gives the knight, which its upgraded dialog shows.
                Upgrade(Shipped("barracks"));
                AMinuteLater();
                Assert.IsType<UpgradedBarrackDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Equal("Knight UNLOCKED!", StartTests.Text("UpgradedBarrackDialog(Clone)/TroopDetailPanel(Clone)/Unlocked"));
                Assert.Equal(1, profile.Troops.GetOwnedTroopLevel(Config.Shared.GetUpgradePathById("knight")));
                // From 1000 gold: 250 to build the blacksmith, 400 for its upgrade and 300 for the
                // barracks upgrade.
                Assert.Equal(1000 - 250 - 400 - 300, profile.Resources.Get(ResourceType.Gold));
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        [Fact]
        public void TheSavedProfileKeepsTheVillageItsWorkAndResourcesButNotAnOpenEdit()
        {
            string dataPath = EngineHost.DataPath;
            var profile = Village();
            // Saving goes to a new temporary folder; the previous path is put back and the folder
            // deleted in the finally.
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "world-save-" + Guid.NewGuid().ToString("N"));
            try
            {
                // This is a new tower placed through the command (50 gold), next to an upgrading
                // tower (200), a rock being removed (10) and an idle rock, so that 1000 - 260 =
                // 740 gold is saved.
                StartBuildingCommand.CreateAndEnqueue(Config.Shared.GetBuildingById("tower"), new TilePosition(10, 10), false);
                StartUpgradeBuildingCommand.CreateAndEnqueue(Put(profile, "tower", 20, 20).Building, Config.Shared.GetBuildingById("tower2"));
                StartUpgradeBuildingCommand.CreateAndEnqueue(Put(profile, "rock", 30, 30).Building);
                Put(profile, "rock", 31, 31);
                profile.Resources.Set(ResourceType.Premium, 7);
                // The castle move is left pending in edit mode; Save ends edit mode, and the
                // loaded castle is still at 0,0.
                Drag(profile.World.Editor, profile.EntitiesOwner.Castle, 5, 5);
                string Describe(UserProfile p)
                {
                    // Each building is described by id, template, tile, build and remove flags,
                    // upgrade target, work start in milliseconds, and whether its origin tile
                    // lookup returns it, in id order.
                    return string.Join(";", p.World.Entities.Entities.Where(e => e.Building != null).OrderBy(e => e.Id).Select(e => e.Id + e.TemplateAsBuilding.id + e.Position.Tile.x + "," + e.Position.Tile.y + e.Building.BeingBuilt + e.Building.BeingRemoved
                        + (e.Building.UpgradeTarget != null ? e.Building.UpgradeTarget.id : "-") + DateUtils.DateTimeToUnixMSTimestamp(e.Building.WorkStartTime) + (At(p, e.Position.Tile.x, e.Position.Tile.y) == e)));
                }

                profile.Save();
                Assert.False(profile.World.Editor.EditMode);
                // The new profile is made the session's profile before it loads, replacing the one
                // that was saved.
                var loaded = Session.Instance.Profile = new UserProfile();
                loaded.Load(false);

                Assert.Equal(Describe(profile), Describe(loaded));
                Assert.Contains("castle0,0", Describe(loaded));
                Assert.Equal(740, loaded.Resources.Get(ResourceType.Gold));
                Assert.Equal(7, loaded.Resources.Get(ResourceType.Premium));
                // The loaded castle gives the village its single builder again.
                Assert.Equal(1, loaded.EntitiesOwner.NumBuilders);
            }
            finally
            {
                if (Directory.Exists(EngineHost.DataPath)) Directory.Delete(EngineHost.DataPath, true);
                EngineHost.DataPath = dataPath;
            }
        }
    }
}
