/*
 * These tests check the shop and inventory through the HUD of an offline game. The first places
 * and buys a building, buys a gold bundle for diamonds, and checks that an item the gold cannot
 * pay for is refused without changes. Grant plays a chest notification through its chest and
 * reward dialogs until none is left. The second test then uses the chest's gold from the
 * inventory, which asks first only when the amount would go past the cap, and follows the crystal
 * to the titan panel.
 */
using System;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop and the inventory as the player uses them from the home village's HUD.</summary>
    [Collection("Engine")]
    public class ShopTests
    {
        static void Click(string path)
        {
            var target = GameObject.Find(path);
            // The path is the failure message, so a missing object names itself.
            Assert.True(target != null, path);
            UICamera.Click(target);
            EngineHost.Run(5);
        }

        static int Count(string building)
        {
            // Counts entities in the primary world that are not removed and whose building
            // template has the given id.
            return TileWorld.Primary.Entities.Entities.Count(e => !e.IsRemoved && e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == building);
        }

        [Fact]
        public void FromTheShopABuildingIsPlacedAndBoughtABundleBoughtAndWhatTheGoldCannotPayRefused()
        {
            try
            {
                StartTests.StartOffline();
                var resources = Session.Instance.Profile.Resources;
                int gold = resources.Get(ResourceType.Gold), premium = resources.Get(ResourceType.Premium);

                // A category tile opens its items; the gold mine is placed at a free spot and bought once confirmed.
                Click("UI Root/CanvasHud(Clone)/Buttons/ShopButton");
                Click("UI Root/ShopDialog(Clone)/Grid/economy");
                var category = Assert.IsType<ShopCategoryDialog>(RootUI.Instance.GetCurrentDialog());
                // One of two gold mines is already built, so committing the placement makes two.
                Assert.Equal("1/2 currently built", GameObject.Find("UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/gold-mine/Status").GetComponent<UILabel>().text);
                Click("UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/gold-mine");
                // Choosing the gold mine closes the category dialog and only starts placement; no
                // gold is spent until the commit.
                Assert.True(category.IsClosed);
                Assert.False(RootUI.Instance.HasDialog);
                Assert.Equal("gold-mine", TileWorld.Primary.Editor.PlacingEntity.TemplateAsBuilding.id);
                Assert.Equal(gold, resources.Get(ResourceType.Gold));
                Click("UI Root/WorldViewOverlay/WorldEditorUI(Clone)/CommitButton");
                Assert.Equal(2, Count("gold-mine"));
                // The commit charges 150 gold for the mine.
                Assert.Equal(gold - 150, resources.Get(ResourceType.Gold));

                // A resource bundle asks first, then buys gold for diamonds.
                Click("UI Root/CanvasHud(Clone)/Buttons/ShopButton");
                Click("UI Root/ShopDialog(Clone)/Grid/resources");
                Click("UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/gold-pack");
                var question = Assert.IsType<BasicDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Equal("Buy 500 Gold for 10 diamonds?", question.transform.Find("Body").GetComponent<UILabel>().text);
                // Picks the first button labelled "Yes" among the dialog's buttons.
                UICamera.Click(question.GetComponentsInChildren<ButtonSymbol>().First(b => b.GetComponent<UILabel>().text == "Yes").gameObject);
                EngineHost.Run(5);
                // Starting from 1000 gold and 50 diamonds, this expects 1350 gold and 40 diamonds.
                Assert.Equal((gold - 150 + 500, premium - 10), (resources.Get(ResourceType.Gold), resources.Get(ResourceType.Premium)));
                Assert.False(RootUI.Instance.HasDialog);

                // What the gold cannot pay is refused with the game's message; nothing is placed or spent.
                resources.Set(ResourceType.Gold, 10);
                Click("UI Root/CanvasHud(Clone)/Buttons/ShopButton");
                Click("UI Root/ShopDialog(Clone)/Grid/defence");
                Click("UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/wall");
                // The refusal shows a toast, leaves the category dialog open, starts no placement,
                // and changes neither the wall count nor the gold.
                Assert.Equal("Not enough Gold", GameObject.Find("UI Root/AlertToast(Clone)").GetComponent<AlertToast>().MessageLabel.text);
                Assert.IsType<ShopCategoryDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Null(TileWorld.Primary.Editor.PlacingEntity);
                Assert.Equal(2, Count("wall"));
                Assert.Equal(10, resources.Get(ResourceType.Gold));
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        /// <summary>Gives a chest's content as the server's notification does; the player opens the chest and claims it.</summary>
        static void Grant(BaseReward reward)
        {
            // Marking the reward as coming from wood-chest makes its notification open a
            // ChestDialog.
            reward.sourceType = RewardSourceType.Chest;
            reward.sourceId = "wood-chest";
            var to = new RewardTO { id = Guid.NewGuid().ToString(), rewardTemplate = reward };
            Session.Instance.Notifications.Add(new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.Reward, timestamp = 1, reward = to }, NotificationPeriod.Live);
            EngineHost.Run(5);
            var chest = Assert.IsType<ChestDialog>(RootUI.Instance.GetCurrentDialog());
            Click("UI Root/ChestDialog(Clone)/Buttons/openButton");
            // Sixty frames let the chest open before its reward dialog is expected.
            EngineHost.Run(60);
            Assert.IsAssignableFrom<RewardDialog>(RootUI.Instance.GetCurrentDialog());
            // The reward's dialog, what it opens (a new titan's collection) and the chest's are closed.
            while (RootUI.Instance.HasDialog)
            {
                // Closes whichever dialog is on top, one at a time, because a new titan adds a
                // collection dialog and other rewards do not.
                UICamera.Click(((BaseDialog)RootUI.Instance.GetCurrentDialog()).Dialog.CloseButton.gameObject);
                EngineHost.Run(5);
            }
            Assert.True(chest.IsClosed);
        }

        /// <summary>
        /// 300 gold is used without a question; 6000 gold asks first because it would go past the
        /// cap.
        /// </summary>
        [Theory]
        [InlineData(300, false)]
        [InlineData(6000, true)]
        public void AChestsGoldIsUsedFromTheInventoryAskingFirstWhenItWouldOverflowAndItsCrystalOpensTheTitans(int amount, bool asks)
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                int gold = profile.Resources.Get(ResourceType.Gold), cap = profile.Resources.GetCap(ResourceType.Gold);
                Grant(new TitanLevelReward(Config.GameHandle.Root) { titan_id = "frost-1" });
                Grant(new CurrencyReward(Config.GameHandle.Root) { resource = new Resource { type = ResourceType.Gold, amount = amount } });
                Grant(new EvolutionMaterialReward(Config.GameHandle.Root) { evolutionMaterial_id = "crystal" });
                // A chest's gold and crystal wait in the inventory.
                Assert.Equal(1, profile.Titans.GetTitanLevel("frost-1"));
                Assert.Equal(gold, profile.Resources.Get(ResourceType.Gold));
                // The titan is applied at once, raising its level to 1, while the gold and crystal
                // wait as two inventory items.
                Assert.Equal(2, profile.Inventory.Items.Length);

                Click("UI Root/CanvasHud(Clone)/Buttons/InventoryButton");
                var inventory = Assert.IsType<InventoryDialog>(RootUI.Instance.GetCurrentDialog());
                Click("UI Root/InventoryDialog(Clone)/inventoryPanel/ScrollView/Table/Gold");
                Click("UI Root/InventoryDialog(Clone)/inventoryPanel/UseButton");
                var question = RootUI.Instance.GetCurrentDialog() as BasicDialog;
                // The question appears exactly in the case that expects it.
                Assert.Equal(asks, question != null);
                if (asks)
                {
                    // While the question is open, gold is unchanged.
                    Assert.Equal(gold, profile.Resources.Get(ResourceType.Gold));
                    UICamera.Click(question.GetComponentsInChildren<ButtonSymbol>().First(b => b.GetComponent<UILabel>().text == "Use").gameObject);
                    EngineHost.Run(5);
                    Assert.Same(inventory, RootUI.Instance.GetCurrentDialog());
                }
                // With 1000 gold and a cap of 5000, 300 gives min(1300, 5000) = 1300 and 6000
                // gives 5000; when gold already exceeds the cap, the Max term keeps the result at
                // gold.
                Assert.Equal(Math.Min(gold + amount, Math.Max(gold, cap)), profile.Resources.Get(ResourceType.Gold));
                // After the gold is used, the crystal is the only item left.
                Assert.Equal("crystal", ((EvolutionMaterialReward)profile.Inventory.Items.Single().reward).evolutionMaterial_id);

                // The crystal leads to the titans it may ascend.
                UICamera.Click(inventory.GetComponentsInChildren<InventoryCell>().Single(c => c.item != null && c.item.Count() > 0).gameObject);
                EngineHost.Run(5);
                Click("UI Root/InventoryDialog(Clone)/inventoryPanel/UseButton");
                Assert.IsType<BattleSetupBrowseTitanPanel>(RootUI.Instance.GetCurrentDialog());
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }
}
