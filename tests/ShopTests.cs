using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop, inventory and points-event screens as the player uses them.</summary>
    [Collection("Engine")]
    public class ShopTests : IDisposable
    {
        public void Dispose()
        {
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        static string Resources([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "..", "src", "Resources");
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.RunFrame();
        }

        static UserProfile Start(GameConfig config)
        {
            var profile = Fresh.Start(config);
            EngineHost.ResourcesPath = Resources();
            profile.Load(true);
            return profile;
        }

        [Theory]
        [InlineData(30, 500, 0f, 0, 500)]
        [InlineData(30, 0, 0.25f, 0, 250)]
        [InlineData(30, 500, 0f, 1, 0)]
        [InlineData(10, 500, 0f, -1, 0)]
        public void BuyingAResourceBundleFromItsShopTileSpendsPremiumOnceConfirmed(int premium, int amount, float fill, int button, int gold)
        {
            var bundle = new ResourceBundle { id = "gold-pack", type = ResourceType.Gold, absoluteAmount = amount, percentageFill = fill, cost = Fresh.Res(ResourceType.Premium, 20) };
            var category = new ShopCategory { id = "resources", items = new[] { new ShopCategoryItem { resourceBundle_id = "gold-pack" } } };
            var vault = new BuildingTemplate { id = "vault", width = 2, height = 2, goldStorage = 1000 };
            var profile = Start(new GameConfig { uiConfig = new UIConfig(), buildings = new[] { vault }, resourceBundles = new[] { bundle }, shopCategories = new[] { category } });
            var world = profile.World;
            world.Factory.Add(Config.Shared.GetBuildingById("vault"), world.Owners.UserOwner, world.Factory.GenerateId(), 4, 4);
            profile.Resources.Set(ResourceType.Premium, premium);

            // Placeholder layouts: the tile's portrait is a clickable button.
            var layout = UnityEngine.Resources.Load<ShopCategoryDialog>("UI/ShopCategoryDialog");
            layout.ItemPrefab.Portrait.gameObject.AddComponent<BoxCollider>();
            layout.ItemPrefab.Portrait.gameObject.AddComponent<ButtonSymbol>();
            // Bundle tiles show no clock (the placeholder's clock has no label).
            layout.ItemPrefab.GetComponentInChildren<Countdown>(true).gameObject.SetActive(false);

            var dialog = RootUI.ShowDialog<ShopCategoryDialog>();
            dialog.Setup(dialog, Config.Shared.shopCategories.Single());
            Frames(2);
            var tile = Assert.Single(dialog.Grid.VisibleCells).GetComponent<ShopCategoryDialogItem>();
            UICamera.Click(tile.Portrait.Button.InternalCollider.gameObject);
            Frames(2);

            if (button < 0)
            {
                // Not enough premium: no question, nothing spent.
                Assert.Same(dialog, RootUI.Instance.GetCurrentDialog());
                Assert.Equal((0, premium), (profile.Resources.Get(ResourceType.Gold), profile.Resources.Get(ResourceType.Premium)));
                return;
            }
            var question = Assert.IsType<BasicDialog>(RootUI.Instance.GetCurrentDialog());
            var buttons = question.GetComponentsInChildren<ButtonSymbol>().Where(b => b.gameObject.activeSelf).ToArray();
            UICamera.Click(buttons[button].InternalCollider.gameObject);
            Frames(2);
            Assert.Equal(gold, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(premium - (gold > 0 ? 20 : 0), profile.Resources.Get(ResourceType.Premium));
            // A purchase closes the shop; declining returns to it.
            Assert.Equal(gold > 0, dialog.IsClosed);
        }

        [Theory]
        [InlineData(100, false, 400)]
        [InlineData(900, true, 1000)]
        public void UsingAGoldRewardFromTheInventoryAsksFirstWhenItWouldOverflowTheStorage(int held, bool asks, int gold)
        {
            var vault = new BuildingTemplate { id = "vault", width = 2, height = 2, goldStorage = 1000 };
            var profile = Start(new GameConfig { uiConfig = new UIConfig(), buildings = new[] { vault } });
            var world = profile.World;
            world.Factory.Add(Config.Shared.GetBuildingById("vault"), world.Owners.UserOwner, world.Factory.GenerateId(), 4, 4);
            profile.Resources.Set(ResourceType.Gold, held);
            profile.Inventory.Add(new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 300), sourceType = RewardSourceType.Chest });

            var dialog = RootUI.ShowDialog<InventoryDialog>();
            Frames(2);
            dialog.UseItem();
            Frames(2);

            var question = RootUI.Instance.GetCurrentDialog() as BasicDialog;
            Assert.Equal(asks, question != null);
            if (asks)
            {
                Assert.Equal(held, profile.Resources.Get(ResourceType.Gold));
                var buttons = question.GetComponentsInChildren<ButtonSymbol>().Where(b => b.gameObject.activeSelf).ToArray();
                UICamera.Click(buttons[1].InternalCollider.gameObject);
                Frames(2);
                Assert.Same(dialog, RootUI.Instance.GetCurrentDialog());
            }
            Assert.Equal(gold, profile.Resources.Get(ResourceType.Gold));
            Assert.Empty(profile.Inventory.Items);
            // The emptied inventory shows its empty panel in place of the grid.
            Assert.True(dialog.transform.Find("emptyPanel").gameObject.activeSelf);
            Assert.False(dialog.transform.Find("inventoryPanel").gameObject.activeSelf);
        }
    }
}
