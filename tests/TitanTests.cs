/*
 * Drives the titan screens through clicks on their shipped prefabs, in three ways. The first two
 * facts boot online against the GameServerProcess held by OnlineGameTests, check the server's
 * output lines, then quit and boot again on the same data folder to show that the server kept the
 * change. The evolution fact starts offline through StartTests and always calls Stop in its
 * finally. The last two facts build a small GameConfig through Fresh.Start and open the enhance
 * and collection dialogs directly, with no scene loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using com.torvinex.wolf.config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Titans through their shipped screens: from the HUD a trial's reward, the detail and an enhance the server keeps;
    /// the titan buildings' contexts; evolving from the inventory; enhance refusals; the collection's order.
    /// </summary>
    [Collection("Engine")]
    public class TitanTests : OnlineGameTests
    {
        /// <summary>
        /// The server is passed to OnlineGameTests; the facts then call its StartGame and read its
        /// Lines.
        /// </summary>
        public TitanTests(GameServerProcess server) : base(server)
        {
        }

        /// <summary>Starts online on the data folder, as the host does, until the new player's start has chosen its adviser.</summary>
        UserProfile Boot()
        {
            server.StartGame(dataPath);
            // Every condition must hold in the same frame, within 60 frames: a world view with its
            // HUD, no transition running, and ember-1 at a level above 0, which is how this wait
            // sees that the adviser has been chosen.
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi != null && !Transition.Transitioning
                && Session.Instance.Profile.Titans.GetTitanLevel("ember-1") > 0, 60));
            // The profile is read after the wait, so a caller that boots a second time has to take
            // the returned profile again, as the first fact does.
            return Session.Instance.Profile;
        }

        /// <summary>
        /// These forward to StartTests, so each path is relative to UI Root, Find asserts that an
        /// active object is there, and Click runs 5 frames after the click.
        /// </summary>
        static GameObject Find(string path) => StartTests.Find(path);

        static void Click(string path) => StartTests.Click(path);

        static string Text(string path) => StartTests.Text(path);

        static void Touch(TileEntity entity)
        {
            // The entity's model centre goes through the view transform and then the world camera
            // to get a screen point; the press is held for 3 frames and 2 more frames run after
            // the release.
            Vector3 point = WorldView.Current.Camera.theCamera.WorldToScreenPoint(TileViewUtils.ModelToView(entity.CenterPosition));
            Input.Press(point);
            EngineHost.Run(3);
            Input.Release();
            EngineHost.Run(2);
        }

        [Fact]
        public void FromTheHudATrialsMaterialEnhancesTheAdviserInItsDetailAndTheServerKeepsTheLevel()
        {
            var profile = Boot();
            // Gold is read once at the start so that the 50 spent on the enhance, and the same
            // total after the reboot, can be checked against it.
            int gold = profile.Resources.Get(ResourceType.Gold);
            // Waiting for the server's SelectAdvisor line makes sure the start has reached the
            // server before any titan screen is opened.
            Assert.True(Frames(() => server.Lines.Any(l => l.Contains("SelectAdvisor")), 20));

            // The Ember trial asks for level 2; level 1 reaches its first reward, Ember again, which an owner gets as her material.
            Click("CanvasHud(Clone)/Buttons/TitansButton");
            Assert.Equal("1 / 1", Text("TitanCollectionDialog(Clone)/Categories/FireButton/Count"));
            Assert.Equal("1", Text("TitanCollectionDialog(Clone)/TitanTrialButton/Rooster/Count"));
            Click("TitanCollectionDialog(Clone)/TitanTrialButton");
            Click("TitanTrialsDialog(Clone)/ScrollView/Table/TitanTrialToast(Clone)");
            Click("TitanTrialsDetailDialog(Clone)/ClaimButton");
            // Single also asserts that the claim added exactly one material.
            Assert.Equal("ember-shard", profile.Inventory.GetAllMaterials().Single().material_id);
            Click("TitanTrialsDetailDialog(Clone)/Dialog/CloseButton");
            Click("TitanTrialsDialog(Clone)/Dialog/CloseButton");

            // The fire grid, Ember's detail paging through every titan, then the upgrade with the material slotted.
            Click("TitanCollectionDialog(Clone)/Categories/FireButton");
            // Titans in a collection column are found by a child named with their id.
            Click("TitanCollectionDetailDialog(Clone)/ScrollView/Table/TitanCollectionColumn(Clone)/ember-1");
            var detail = Assert.IsType<TitanCollectionSingleTitanDialog>(RootUI.Instance.GetCurrentDialog());
            // The same detail dialog object pages in place, so its Portrait shows frost-1 after
            // Next and ember-1 again after Prev.
            Click("TitanCollectionSingleTitanDialog(Clone)/NextButton");
            Assert.Equal("frost-1", detail.Portrait.TitanTemplate.id);
            Click("TitanCollectionSingleTitanDialog(Clone)/PrevButton");
            Assert.Equal("ember-1", detail.Portrait.TitanTemplate.id);
            Click("TitanCollectionSingleTitanDialog(Clone)/UpgradeButton");
            var enhance = Assert.IsType<TitanEnhanceDialog>(RootUI.Instance.GetCurrentDialog());
            // The first child of the material grid is the only material owned, so clicking it
            // slots the ember-shard before Enhance is pressed.
            UICamera.Click(enhance.MaterialSelect.materialGrid.transform.GetChild(0).gameObject);
            Click("TitanEnhanceDialog(Clone)/EnhanceButton");
            // The level comes back from the game over several frames, so the test waits for it
            // rather than reading it once.
            Assert.True(Frames(() => profile.Titans.GetTitanLevel("ember-1") == 2, 20));
            Assert.Contains(server.Lines, l => l.Contains("ember-1 is at level 2"));
            Assert.Equal(gold - 50, profile.Resources.Get(ResourceType.Gold));
            // The slotted material is used up, which leaves the inventory with no materials at
            // all.
            Assert.Empty(profile.Inventory.GetAllMaterials());

            // Level 2 is the most a common titan reaches: back in the detail the upgrade is off.
            Click("TitanEnhanceDialog(Clone)/Dialog/CloseButton");
            Assert.Equal("Level 2", Text("TitanCollectionSingleTitanDialog(Clone)/Level"));
            Assert.False(detail.UpgradeButton.Enabled);
            Assert.Null(App.Instance.Errors.Incident);
            // The game is quit without StartTests.Stop so that the data folder stays in place for
            // the second Boot.
            EngineHost.SendApplicationQuit();

            // A new profile object is loaded here; the level and gold checked below come from what
            // was kept.
            profile = Boot();
            Assert.Equal(2, profile.Titans.GetTitanLevel("ember-1"));
            Assert.Equal(gold - 50, profile.Resources.Get(ResourceType.Gold));
            EngineHost.SendApplicationQuit();
        }

        [Fact]
        public void TheTitanDefenceTakesATitanFromTheBrowserKeptByTheServerAndTheShrinesChangePicksTheBattleTitan()
        {
            var profile = Boot();
            // Single also asserts that the start village has exactly one titan-defence and one
            // titan-shrine.
            var defence = TileWorld.Primary.Entities.Entities.Single(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "titan-defence");
            var shrine = TileWorld.Primary.Entities.Entities.Single(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "titan-shrine");

            // Touching the building selects it, which brings up its context under the HUD.
            Touch(defence);
            Assert.Equal("No titan", Text("CanvasHud(Clone)/Contexts/TitanJunction/NoTitan"));
            Click("CanvasHud(Clone)/Contexts/TitanJunction/ChangeButton");
            Click("TitanBrowseDialog(Clone)/ScrollView/Table/ember-1");
            Click("TitanCollectionSingleTitanDialog(Clone)/SelectButton");
            // Choosing the titan closes the browser and the detail, and returns straight to the
            // HUD.
            Assert.False(RootUI.Instance.HasDialog);
            Assert.Equal("ember-1", defence.TitanJunction.Titan.id);
            Assert.True(Find("CanvasHud(Clone)/Contexts/TitanJunction/ember-1").activeInHierarchy);
            Assert.Equal("Level 1", Text("CanvasHud(Clone)/Contexts/TitanJunction/Ability"));
            // The server line names the building by its entity id, so the assignment is checked
            // per building.
            Assert.True(Frames(() => server.Lines.Any(l => l.Contains("building " + defence.Id + " holds ember-1")), 20));

            // The shrine: its level's titan cap, and its change button picks the titan for battle.
            Touch(shrine);
            Assert.Equal("Max titan level 10", Text("CanvasHud(Clone)/Contexts/TitanMax/ThisLevel"));
            Click("CanvasHud(Clone)/Contexts/TitanChange/ChangeButton");
            Click("TitanBrowseDialog(Clone)/ScrollView/Table/ember-1");
            Click("TitanCollectionSingleTitanDialog(Clone)/SelectButton");
            // On the shrine the same browser sets the battle setup's titan, not a building's.
            Assert.Equal("ember-1", profile.Troops.BattleSetup.titanId);
            Assert.Null(App.Instance.Errors.Incident);
            EngineHost.SendApplicationQuit();

            Boot();
            // After the reboot the entity objects are new, so the defence is found again by its
            // id.
            Assert.Equal("ember-1", TileWorld.Primary.Entities.Entities.Single(e => e.Id == defence.Id).TitanJunction.Titan.id);
            EngineHost.SendApplicationQuit();
        }

        [Fact]
        public void AnEvolutionMaterialUsedFromTheInventoryRaisesTheRarityOnceAndThenFindsNoTitan()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                var ember = Config.Shared.GetTitanById("ember-1");
                // Two crystals, as chests give them.
                profile.Inventory.Add(new EvolutionMaterialReward(Config.GameHandle.Root) { evolutionMaterial_id = "crystal" });
                // Both crystals are added one by one, yet after one use Items.Single() has a count
                // of 1, so the two end up in one stack of 2.
                profile.Inventory.Add(new EvolutionMaterialReward(Config.GameHandle.Root) { evolutionMaterial_id = "crystal" });

                // Each use opens the inventory, clicks the only cell holding an item (Single
                // asserts there is one), then presses Use; the cell click runs no frames of its
                // own, and the Use click runs 5.
                void UseCrystal()
                {
                    Click("CanvasHud(Clone)/Buttons/InventoryButton");
                    UICamera.Click(UnityEngine.Object.FindObjectsOfType<InventoryCell>().Single(c => c.item != null).gameObject);
                    Click("InventoryDialog(Clone)/inventoryPanel/UseButton");
                }

                UseCrystal();
                // Using the crystal opens the titan browser, and picking ember-1 there leads to
                // the evolve dialog.
                Click("TitanBrowseDialog(Clone)/ScrollView/Table/ember-1");
                Assert.IsType<TitanEvolveDialog>(RootUI.Instance.GetCurrentDialog());
                EngineHost.Run(45);
                Assert.Equal("RARE", Text("TitanEvolveDialog(Clone)/PostEvolve/Rarity"));
                Assert.Equal("rare", TitanUtils.GetRarity(ember).id);
                // After evolving, ember-1 reports rare as its rarity and 3 as its highest level.
                Assert.Equal(3, TitanUtils.GetMaxLevelNumber(ember));
                Assert.Equal(1, profile.Inventory.Items.Single().count);
                Click("TitanEvolveDialog(Clone)/Dialog/CloseButton");
                Click("InventoryDialog(Clone)/Dialog/CloseButton");

                // Rare is the highest rarity: no titan can take the second crystal.
                UseCrystal();
                // The second use ends in this message, and the count staying at 1 shows that
                // nothing was spent on it.
                Assert.Equal("You have no titans of this type to upgrade", Text("title-headline-2(Clone)/Body"));
                Assert.Equal(1, profile.Inventory.Items.Single().count);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        static UserProfile Start()
        {
            // One level costs 2 premium per material xp, multiplied by 1.5, and needs 100 xp; so
            // one ember of 50 xp costs 50 * 2 * 1.5 = 150 premium.
            var level = new TitanUpgradePathLevel { costPerEnhanceMaterialXP = Fresh.Res(ResourceType.Premium, 2), costPerEnhanceMaterialXPMultiplier = 1.5f, experience = 100 };
            // The rarities are listed out of order, with orders 0, 2, 1. The path has three
            // levels: a default first one and the shared paid level twice. Three titans are fire
            // (ares, hades, loki) and zeus is lightning. Hades starts rare and the others common.
            var profile = Fresh.Start(new GameConfig
            {
                rarities = new[]
                {
                    new Rarity { id = "common", order = 0, maxTitanLevelRange = new IntRange { min = 1, max = 10 } },
                    new Rarity { id = "epic", order = 2, maxTitanLevelRange = new IntRange { min = 3, max = 30 } },
                    new Rarity { id = "rare", order = 1, maxTitanLevelRange = new IntRange { min = 2, max = 20 } },
                },
                titanUpgradePaths = new[] { new TitanUpgradePath { id = "path", levels = new[] { new TitanUpgradePathLevel(), level, level } } },
                titans = new[]
                {
                    new TitanTemplate { id = "ares", elementType = TitanElementType.TitanElementFire, upgradePath_id = "path", baseRarity_id = "common" },
                    new TitanTemplate { id = "zeus", elementType = TitanElementType.TitanElementLightning, upgradePath_id = "path", baseRarity_id = "common" },
                    new TitanTemplate { id = "hades", elementType = TitanElementType.TitanElementFire, upgradePath_id = "path", baseRarity_id = "rare" },
                    new TitanTemplate { id = "loki", elementType = TitanElementType.TitanElementFire, upgradePath_id = "path", baseRarity_id = "common" },
                },
                enhanceMaterials = new[] { new EnhanceMaterialTemplate { id = "ember", materialElement = TitanElementType.TitanElementFire, experienceGiven = 50 } },
            });
            // The shipped Resources are set after Fresh.Start and before Load, so that the prefabs
            // and assets can be found.
            EngineHost.ResourcesPath = StartTests.FindResources();
            profile.Load(true);
            profile.Name = "Player";
            // The home village is on screen behind the titan screens.
            TileWorld.Primary = profile.World;
            return profile;
        }

        [Theory]
        [InlineData(200, 1, "Player", 50)]   // 50 xp * 2 premium * 1.5
        [InlineData(100, 1, "Player", 100)]  // can't afford 150
        [InlineData(200, 2, "Player", 200)]  // last level of the path
        [InlineData(200, 1, "", 200)]        // no name yet
        public void EnhancingFromTheDialogSpendsTheCostPerMaterialXpAndUsesUpTheSlottedMaterial(int premium, int level, string name, int premiumLeft)
        {
            var profile = Start();
            profile.Name = name;
            profile.Resources.Set(ResourceType.Premium, premium);
            // Level 2 is the last entry of the three-level path, which is why that case spends
            // nothing.
            profile.Titans.SetTitanLevel("ares", level);
            profile.Inventory.Add(new MaterialReward(Config.GameHandle.Root) { material_id = "ember" });
            // The two embers are counted as two separate materials, so a successful enhance leaves
            // 1 and a refused one leaves 2.
            profile.Inventory.Add(new MaterialReward(Config.GameHandle.Root) { material_id = "ember" });
            var ember = profile.Inventory.GetAllMaterials()[0];

            // As the titan browser does for a material used from the inventory: the material preselected, then the enhance button.
            var dialog = TitanEnhanceDialog.Show(Config.Shared.GetTitanById("ares"), ember, true);
            // The button is enabled in every case, including those that end up refused, so a
            // refusal happens only on the click.
            Assert.True(dialog.EnhanceButton.Enabled);
            Assert.Same(ember, dialog.MaterialSelect.GetHolders()[0].Material);
            // One frame runs between Show and the click on the button's collider.
            EngineHost.RunFrame();
            UICamera.Click(dialog.EnhanceButton.InternalCollider.gameObject);

            // Only the first case spends anything (200 down to 50), so enhanced is true only
            // there.
            bool enhanced = premiumLeft < premium;
            Assert.Equal(premiumLeft, profile.Resources.Get(ResourceType.Premium));
            Assert.Equal(enhanced ? 1 : 2, profile.Inventory.GetAllMaterials().Count);
            // The slots empty for the next pick, enhanced or refused.
            Assert.All(dialog.MaterialSelect.GetHolders(), h => Assert.Null(h.Material));
        }

        [Fact]
        public void TheCollectionListsOwnedTitansFirstByLevelThenTheLockedByRarityPerElement()
        {
            var profile = Start();
            // Ares and loki are owned at levels 1 and 2; hades stays locked and zeus is the only
            // non-fire titan.
            profile.Titans.SetTitanLevel("ares", 1);
            profile.Titans.SetTitanLevel("loki", 2);

            // The fire button of the collection: fire first, owned by level (loki, ares), then the locked hades.
            var prefab = RootUI.LoadUIPrefab<TitanCollectionDetailDialog>().GetComponent<TitanCollectionDetailDialog>();
            var detail = TitanCollectionDetailDialog.Show(prefab, profile.Titans, TitanElementType.TitanElementFire);
            // The pooled table is read after two frames.
            for (int i = 0; i < 2; i++) EngineHost.RunFrame();
            // Columns are sorted by descending y and then by x, which gives the screen's reading
            // order, top row first and left to right.
            var columns = detail.Table.VisibleCells.Select(c => c.GetComponent<TitanCollectionColumn>()).Where(c => c != null)
                .OrderByDescending(c => c.transform.localPosition.y).ThenBy(c => c.transform.localPosition.x).ToList();
            // A portrait panel that is not active reads as "-", so an empty slot in a column shows
            // up in the expected strings.
            string Titan(PortraitPanelSymbol p) => p.gameObject.activeSelf ? p.TitanTemplate.id : "-";
            Assert.Equal(new[] { "loki/hades", "ares/-", "zeus/-" }, columns.Select(c => Titan(c.TopPortraitPanelSymbol) + "/" + Titan(c.BottomPortraitPanelSymbol)));
            // These labels fit the counts: fire owns 2 of its 3 titans (ares and loki out of ares,
            // hades and loki), and lightning owns 0 of its 1.
            Assert.Equal(new[] { "", "2 / 3", "0 / 1" }, columns.Select(c => c.RightLabel.gameObject.activeSelf ? c.RightLabel.text : ""));
        }
    }
}
