using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.torvinex.wolf.config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Titans through their screens: enhancing with materials, evolving rarity, the collection by element.</summary>
    [Collection("Engine")]
    public class TitanTests : System.IDisposable
    {
        static string Resources([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "..", "src", "Resources");
        }

        static UserProfile Start()
        {
            var level = new TitanUpgradePathLevel { costPerEnhanceMaterialXP = Fresh.Res(ResourceType.Premium, 2), costPerEnhanceMaterialXPMultiplier = 1.5f, experience = 100 };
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
                evolutionMaterials = new[] { new EvolutionMaterialTemplate { id = "crystal" } },
            });
            EngineHost.ResourcesPath = Resources();
            profile.Load(true);
            profile.Name = "Player";
            // The home village is on screen behind the titan screens.
            TileWorld.Primary = profile.World;
            return profile;
        }

        public void Dispose()
        {
            EngineHost.ResourcesPath = null;
            TileWorld.Primary = null;
            EngineHost.Reset();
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
            profile.Titans.SetTitanLevel("ares", level);
            profile.Inventory.Add(new MaterialReward(Config.GameHandle.Root) { material_id = "ember" });
            profile.Inventory.Add(new MaterialReward(Config.GameHandle.Root) { material_id = "ember" });
            var ember = profile.Inventory.GetAllMaterials()[0];

            // As the titan screen's enhance shortcut does: the material preselected, then the enhance button.
            var dialog = TitanEnhanceDialog.Show(Config.Shared.GetTitanById("ares"), ember, false);
            Assert.True(dialog.EnhanceButton.Enabled);
            Assert.Same(ember, dialog.MaterialSelect.GetHolders()[0].Material);
            EngineHost.RunFrame();
            UICamera.Click(dialog.EnhanceButton.InternalCollider.gameObject);

            bool enhanced = premiumLeft < premium;
            Assert.Equal(premiumLeft, profile.Resources.Get(ResourceType.Premium));
            Assert.Equal(enhanced ? 1 : 2, profile.Inventory.GetAllMaterials().Count);
            // The slots empty for the next pick, enhanced or refused.
            Assert.All(dialog.MaterialSelect.GetHolders(), h => Assert.Null(h.Material));
        }

        [Fact]
        public void EvolvingRaisesRarityByOrderAndTheCollectionListsOwnedTitansFirstPerElement()
        {
            var profile = Start();
            var ares = Config.Shared.GetTitanById("ares");
            profile.Titans.SetTitanLevel("ares", 1);
            profile.Titans.SetTitanLevel("loki", 2);
            var crystal = new EvolutionMaterialReward(Config.GameHandle.Root) { evolutionMaterial_id = "crystal" };
            profile.Inventory.Add(crystal);
            profile.Inventory.Add(crystal);

            new GameObject("evolve").AddComponent<TitanEvolveDialog>().Evolve(ares, crystal);
            Assert.Equal("rare", TitanUtils.GetRarity(ares).id);
            Assert.Equal(20, TitanUtils.GetMaxLevelNumber(ares));
            new GameObject("evolve").AddComponent<TitanEvolveDialog>().Evolve(ares, crystal);
            Assert.Equal("epic", TitanUtils.GetRarity(ares).id);
            Assert.Null(TitanUtils.GetNextRarity(ares));
            Assert.False(profile.Titans.CanUpgradeTitanRarity(ares, crystal.evolutionMaterial));
            Assert.Empty(profile.Inventory.Items);

            // The fire button of the collection: fire first, owned by level (loki, ares), then the locked hades.
            var prefab = RootUI.LoadUIPrefab<TitanCollectionDetailDialog>().GetComponent<TitanCollectionDetailDialog>();
            var detail = TitanCollectionDetailDialog.Show(prefab, profile.Titans, TitanElementType.TitanElementFire);
            for (int i = 0; i < 2; i++) EngineHost.RunFrame();
            var columns = detail.Table.VisibleCells.Select(c => c.GetComponent<TitanCollectionColumn>()).Where(c => c != null)
                .OrderByDescending(c => c.transform.localPosition.y).ThenBy(c => c.transform.localPosition.x).ToList();
            string Titan(PortraitPanelSymbol p) => p.gameObject.activeSelf ? p.TitanTemplate.id : "-";
            Assert.Equal(new[] { "loki/hades", "ares/-", "zeus/-" }, columns.Select(c => Titan(c.TopPortraitPanelSymbol) + "/" + Titan(c.BottomPortraitPanelSymbol)));
            Assert.Equal(new[] { "", "2 / 3", "0 / 1" }, columns.Select(c => c.RightLabel.gameObject.activeSelf ? c.RightLabel.text : ""));
        }
    }
}
