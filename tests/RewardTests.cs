using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Rewards the server grants, from their notification to the player's resources and inventory.</summary>
    [Collection("Engine")]
    public class RewardTests : IDisposable
    {
        static readonly FieldInfo BakedField = typeof(raksha.ConfigHandle<GameConfig>).GetField("baked", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo BakedReadField = typeof(raksha.ConfigHandle<GameConfig>).GetField("bakedRead", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly object oldBaked = BakedField.GetValue(Config.GameHandle), oldBakedRead = BakedReadField.GetValue(Config.GameHandle);

        public void Dispose()
        {
            BakedField.SetValue(Config.GameHandle, oldBaked);
            BakedReadField.SetValue(Config.GameHandle, oldBakedRead);
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        static UserProfile Start(GameConfig config)
        {
            config.uiConfig = config.uiConfig ?? new UIConfig();
            var profile = Fresh.Start(config);
            EngineHost.ResourcesPath = Resources();
            profile.Load(true);
            return profile;
        }

        static string Resources([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "..", "src", "Resources");
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.RunFrame();
        }

        /// <summary>Hands the reward to the game as the server's live notification does.</summary>
        static void Notify(RewardTO reward)
        {
            var to = new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.Reward, timestamp = 1, reward = reward };
            Session.Instance.Notifications.Add(to, NotificationPeriod.Live);
        }

        [Theory]
        [InlineData(RewardSourceType.UnknownRewardSourceType, false, true)]
        [InlineData(RewardSourceType.UnknownRewardSourceType, true, true)]
        [InlineData(RewardSourceType.TroopDonation, false, false)]
        public void AGrantedRewardIsShownOnceAndClaimedWhenItsDialogCloses(RewardSourceType source, bool chest, bool shown)
        {
            var vault = new BuildingTemplate { id = "vault", width = 2, height = 2, goldStorage = 1000 };
            var profile = Start(new GameConfig { buildings = new[] { vault } });
            profile.World.Factory.Add(Config.Shared.GetBuildingById("vault"), profile.World.Owners.UserOwner, profile.World.Factory.GenerateId(), 4, 4);
            BaseReward template = chest
                ? new ChestReward { chestId_id = "gold-chest", sourceType = source }
                : new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 50), sourceType = source };
            var reward = new RewardTO { id = "r1", rewardTemplate = template };
            var second = new RewardTO { id = "r2", rewardTemplate = new CurrencyReward { resource = Fresh.Res(ResourceType.Premium, 7), sourceType = source } };

            Notify(reward);
            // The server may send the same reward again under a new notification: it counts once.
            Notify(new RewardTO { id = "r1", rewardTemplate = template });
            Notify(second);

            if (!shown)
            {
                Assert.False(Session.Instance.Queues.PopNonBattleQueue());
            }
            else
            {
                // Nothing is given until the player has seen the dialog and closed it; one dialog at a time.
                Assert.Equal((0, 0), (profile.Resources.Get(ResourceType.Gold), profile.Inventory.Items.Length));
                Assert.True(Session.Instance.Queues.PopNonBattleQueue());
                var dialog = Assert.IsType<RewardDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Same(reward, dialog.GetRewardCollection().rewardCounts.Single().rewards.Single());
                Assert.False(Session.Instance.Queues.PopNonBattleQueue());
                Assert.Equal(0, profile.Resources.Get(ResourceType.Gold));

                dialog.Close();
                dialog.Close();
                Frames(1);
                Assert.True(Session.Instance.Queues.PopNonBattleQueue());
                var next = Assert.IsType<RewardDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Same(second, next.GetRewardCollection().rewardCounts.Single().rewards.Single());
                next.Close();
                Frames(1);
                while (Session.Instance.Queues.PopNonBattleQueue()) { }
                Assert.Null(RootUI.Instance.GetCurrentDialog());
                Assert.Empty(profile.Records.QueuedRewards);
            }

            Assert.True(reward.claimed || !shown);
            Assert.Equal(chest ? 0 : 50, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(7, profile.Resources.Get(ResourceType.Premium));
            // Chests go to the inventory to be opened later.
            Assert.Equal(chest ? 1 : 0, profile.Inventory.Items.Length);
        }

        /// <summary>Makes the core asset's link, as the shipped bundle holds it, lead to the given layout.</summary>
        static void Link(string id, Component layout)
        {
            string link = ResourceLoader.MANAGED_PATH + LODUtils.FormatForLOD(Constants.ASSET_BUNDLE_CORE, WolfDevice.GeneralLOD) + "/" + id;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(EngineHost.ResourcesPath, link)));
            File.WriteAllText(Path.Combine(EngineHost.ResourcesPath, link + ".json"), "{}");
            UnityEngine.Resources.Load<ResourceLink>(link).Resource = layout.gameObject;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AChestFromTheServerOpensOnceAndItsTitanIsGivenOrTurnedIntoItsMaterial(bool owned)
        {
            var assets = new[] { "ui-chest", "ui-titan" }.Select(id => new UnityAsset { id = id, bundle_id = Constants.ASSET_BUNDLE_CORE, path = id }).ToArray();
            BakedField.SetValue(Config.GameHandle, new GameConfig { unityAssets = assets });
            BakedReadField.SetValue(Config.GameHandle, true);
            var profile = Start(new GameConfig
            {
                uiConfig = new UIConfig { chestDialog_id = "ui-chest", titanRewardDialog_id = "ui-titan" },
                unityAssets = assets,
                rarities = new[] { new Rarity { id = "common", maxTitanLevelRange = new IntRange { min = 1, max = 10 } } },
                titans = new[] { new TitanTemplate { id = "ares", name = "Ares", baseRarity_id = "common", duplicateTitanMaterial_id = "ares-shard" } },
                enhanceMaterials = new[] { new EnhanceMaterialTemplate { id = "ares-shard" } },
            });
            if (owned) profile.Records.ApplyReward(new TitanLevelReward { titan_id = "ares" }, profile.Inventory);
            EngineHost.ResourcesPath = Path.Combine(EngineHost.DataPath, "resources");
            var chestLayout = UnityEngine.Resources.Load<ChestDialog>("tests/chest");
            var open = chestLayout.GetComponentsInChildren<ButtonSymbol>(true).Single(b => b.name == "openButton");
            open.gameObject.AddComponent<BoxCollider>();
            Link("ui-chest", chestLayout);
            var titanLayout = UnityEngine.Resources.Load<RewardDialog>("tests/titan");
            // The titan layout shows the titan through its own parts, not the reward grid.
            titanLayout.RewardPrefab = null;
            titanLayout.gameObject.AddComponent<TitanRewardDialog>();
            Link("ui-titan", titanLayout);

            // The chest's content is the titan; the floating rewards only show what such a chest may hold.
            var reward = new RewardTO
            {
                id = "c1",
                rewardTemplate = new TitanLevelReward { titan_id = "ares", sourceType = RewardSourceType.Chest, sourceId = "gold-chest" },
                possibleRewards = new BaseReward[] { new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 10) }, new CurrencyReward { resource = Fresh.Res(ResourceType.Premium, 5) } },
            };
            Notify(reward);
            Assert.True(Session.Instance.Queues.PopNonBattleQueue());
            var chest = Assert.IsType<ChestDialog>(RootUI.Instance.GetCurrentDialog());
            Frames(2);
            var button = chest.GetComponentsInChildren<ButtonSymbol>(true).Single(b => b.name == "openButton");
            UICamera.Click(button.InternalCollider.gameObject);
            UICamera.Click(button.InternalCollider.gameObject);
            for (float t = 0; t < 2f; t += EngineHost.FrameDeltaTime) EngineHost.RunFrame();

            // Opened: the chest dialog gives way to one dialog for its content (no other copy to open).
            Assert.True(chest.IsClosed);
            var shown = RootUI.Instance.GetCurrentDialog();
            Assert.NotNull(shown.GetComponent<TitanRewardDialog>());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<RewardDialog>());
            Assert.Empty(profile.Inventory.Items);
            ((RewardDialog)shown).Close();
            Frames(2);

            Assert.Equal(1, profile.Titans.GetTitanLevel("ares"));
            if (owned)
            {
                // The duplicate became its material once; the dialog showing the material gives nothing more.
                var material = Assert.IsType<RewardDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.Equal("ares-shard", Assert.IsType<MaterialReward>(material.GetRewardCollection().rewardCounts.Single().rewards.Single().rewardTemplate).material_id);
                material.Close();
            }
            Assert.Equal(owned ? 1 : 0, profile.Inventory.Items.Length);
            Assert.False(Session.Instance.Queues.PopNonBattleQueue());
        }
    }
}
