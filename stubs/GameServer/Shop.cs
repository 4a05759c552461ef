// The game-server stand-in's shop, chests, rewards and inventory: resource bundles and chests bought from the
// baked config's shop, the rewards it grants (a chest's content, sent as a reward notification) kept until the
// player claims them, and the player's inventory and titans changed as the client's own commands change them.
// In-app purchases may start for a bundle the config sells; none is ever paid (Program answers ConsumePurchase).
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class Shop
    {
        private class State
        {
            /// <summary>Rewards granted and not claimed yet, sent again after the player's next login.</summary>
            public readonly List<RewardTO> unclaimed = new List<RewardTO>();
            /// <summary>Chests opened so far: which content the next one gives.</summary>
            public int chestsOpened;
            public bool resend;
        }

        private static readonly Dictionary<Account, State> states = new Dictionary<Account, State>();

        private static State Of(Account acc)
        {
            State state;
            if (!states.TryGetValue(acc, out state)) states[acc] = state = new State();
            return state;
        }

        /// <summary>A resource bundle of the config: its cost paid, the resource gained (gold beyond the storage is lost).</summary>
        internal static string BuyResource(PlayerTO player, ReqBuyResource b)
        {
            var buy = b.purchaseResource;
            var spend = b.spendResource;
            if (buy == null || spend == null) return "no resource to buy or spend";
            var bundle = Config.Shared.resourceBundles.FirstOrDefault(x => x.type == buy.type && x.cost != null && x.cost.type == spend.type && x.cost.amount == spend.amount);
            if (bundle == null) return "no bundle sells " + buy.type + " for " + spend.amount + " " + spend.type;
            if (bundle.absoluteAmount > 0 ? buy.amount != bundle.absoluteAmount : !FillsAtMost(player, buy, bundle.percentageFill))
            {
                return bundle.id + " does not give " + buy.amount + " " + buy.type;
            }
            if (!Program.Pay(player, spend)) return "cannot pay for " + bundle.id;
            Program.Gain(player, buy.type, buy.amount);
            return null;
        }

        /// <summary>A bundle sold as a share of the storage gives at most that share of the gold storage.</summary>
        private static bool FillsAtMost(PlayerTO player, Resource buy, float fill)
        {
            if (buy.type != ResourceType.Gold) return false;
            float share = fill > 1f ? fill / 100f : fill;
            return buy.amount <= (int)Math.Ceiling(Program.GoldStorage(player.villageLayout) * share);
        }

        /// <summary>A chest of the config's shop: its cost paid, its content granted.</summary>
        internal static string BuyChest(Account acc, ReqBuyChest b)
        {
            var shopChest = Config.Shared.GetShopChestById(b.shopChestId);
            if (shopChest == null) return "no shop chest " + b.shopChestId;
            if (shopChest.chestId != b.chestId) return b.shopChestId + " does not sell " + b.chestId;
            if (Contents(shopChest.chestId, shopChest.id).Count == 0) return "chest " + shopChest.chestId + " holds nothing";
            if (!Program.Pay(acc.player, shopChest.cost)) return "cannot pay for " + shopChest.id;
            Open(acc, shopChest.chestId, shopChest.id);
            return null;
        }

        /// <summary>One of an inventory stack used: a chest opens, currency is gained, anything else is applied.</summary>
        internal static string ConsumeInventory(Account acc, ReqConsumeInventory c)
        {
            var player = acc.player;
            var items = player.inventory != null ? player.inventory.items : new InventoryItemTO[0];
            var item = items.FirstOrDefault(i => i.count > 0 && ConfigUtils.CanAggregateInventory(i.reward, c.reward));
            if (item == null) return "no " + Describe(c.reward) + " in the inventory";
            var chest = c.reward as ChestReward;
            if (chest != null && Contents(chest.chestId_id, chest.shopChestId_id).Count == 0) return "chest " + chest.chestId_id + " holds nothing";
            if (c.reward is TitanLevelReward && !CanApply(c.reward)) return "cannot use " + Describe(c.reward);
            item.count--;
            item.updatedTime = Program.Now();
            if (item.count == 0) player.inventory.items = items.Where(i => i != item).ToArray();
            if (chest != null) Open(acc, chest.chestId_id, chest.shopChestId_id);
            else Apply(player, c.reward);
            return null;
        }

        /// <summary>A granted reward claimed once: what the inventory holds goes there, the rest is applied.</summary>
        internal static string ClaimReward(Account acc, ReqClaimReward c)
        {
            var state = Of(acc);
            var reward = state.unclaimed.FirstOrDefault(r => r.id == c.rewardId);
            if (reward == null) return "no reward " + c.rewardId + " to claim";
            var template = reward.rewardTemplate;
            if (template != null && !Stashed(template) && !CanApply(template)) return "cannot apply " + Describe(template);
            state.unclaimed.Remove(reward);
            reward.claimed = true;
            if (template == null) return null;
            if (Stashed(template)) AddToInventory(acc.player, template);
            else Apply(acc.player, template);
            return null;
        }

        /// <summary>A purchase may start for a bundle of the config whose SKU has a store id.</summary>
        internal static void StartPurchase(ReqStartPurchase s, RespStartPurchase resp)
        {
            var bundle = Config.Shared.GetInAppPurchaseBundleById(s.bundleId);
            bool sold = bundle != null && bundle.sku != null && bundle.sku.googlePlaySku.Any(e => !string.IsNullOrEmpty(e.value))
                && string.IsNullOrEmpty(s.timeLimitedBundleId);
            resp.status = sold ? RespStartPurchase.StartPurchaseStatus.Ok : RespStartPurchase.StartPurchaseStatus.Failed;
            Console.WriteLine("  purchase of " + s.bundleId + (sold ? " may start" : " refused"));
        }

        /// <summary>After a login the rewards left unclaimed are sent again, with the player's next batch.</summary>
        internal static void Synced(Account acc)
        {
            Of(acc).resend = true;
        }

        internal static void BeforeReply(Account acc, WolfServiceBatchReq batch)
        {
            var state = Of(acc);
            if (!state.resend || batch.requests.Any(r => r.type == com.torvinex.wolf.commands.ReqRepType.Sync)) return;
            state.resend = false;
            foreach (var reward in state.unclaimed) acc.pending.Add(Note(reward));
        }

        /// <summary>Grants one of the chest's contents, in turn by kind (titan, material, gold, evolution material).</summary>
        internal static void Open(Account acc, string chestId, string shopChestId)
        {
            var state = Of(acc);
            var kinds = Kinds(chestId, shopChestId);
            var kind = kinds[state.chestsOpened % kinds.Count];
            var content = kind[state.chestsOpened / kinds.Count % kind.Count];
            state.chestsOpened++;
            Console.WriteLine("  chest " + chestId + " gives " + Describe(content));
            Give(acc, new RewardTO { id = Guid.NewGuid().ToString(), rewardTemplate = content, possibleRewards = kinds.SelectMany(k => k).ToArray() });
        }

        /// <summary>Grants a reward: sent to the player as a notification and kept until it is claimed.</summary>
        internal static void Give(Account acc, RewardTO reward)
        {
            Of(acc).unclaimed.Add(reward);
            acc.pending.Add(Note(reward));
        }

        private static NotificationTO Note(RewardTO reward)
        {
            return new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.Reward, timestamp = Program.Now(), reward = reward };
        }

        internal static List<BaseReward> Contents(string chestId, string shopChestId)
        {
            return Kinds(chestId, shopChestId).SelectMany(k => k).ToList();
        }

        /// <summary>
        /// What a chest of the config may hold, by kind: its titans, materials, the smallest gold bundle of the shop and
        /// its evolution materials; the chest the client's BoostPurchaseDialog sells (the UI config's boost chest, else the
        /// shop chest "boost-chest-rare") holds the config's boosts; nothing for a chest the config does not know.
        /// </summary>
        private static List<List<BaseReward>> Kinds(string chestId, string shopChestId)
        {
            var kinds = new List<List<BaseReward>>();
            if (Config.Shared.GetClientChestById(chestId) == null) return kinds;
            Func<BaseReward, BaseReward> from = r =>
            {
                r.sourceType = RewardSourceType.Chest;
                r.sourceId = chestId;
                r.sourceShopChestId_id = shopChestId ?? string.Empty;
                return r;
            };
            var boostChest = Config.UIConfig.boostChest ?? Config.Shared.GetShopChestById("boost-chest-rare");
            if (boostChest != null && boostChest.chestId == chestId)
            {
                kinds.Add(Config.Shared.boosts.Select(b => from(new BattleBoosterReward(Config.Root) { boost_id = b.id })).ToList());
                kinds.RemoveAll(k => k.Count == 0);
                return kinds;
            }
            var gold = Config.Shared.resourceBundles.Where(b => b.type == ResourceType.Gold && b.absoluteAmount > 0).OrderBy(b => b.absoluteAmount).FirstOrDefault();
            kinds.Add(Config.Shared.titans.Where(t => !t.tags.Contains("hidden")).Select(t => from(new TitanLevelReward(Config.Root) { titan_id = t.id })).ToList());
            kinds.Add(Config.Shared.enhanceMaterials.Select(m => from(new MaterialReward(Config.Root) { material_id = m.id })).ToList());
            kinds.Add(gold == null ? new List<BaseReward>() : new List<BaseReward> { from(new CurrencyReward(Config.Root) { resource = new Resource { type = ResourceType.Gold, amount = gold.absoluteAmount } }) });
            kinds.Add(Config.Shared.evolutionMaterials.Select(m => from(new EvolutionMaterialReward(Config.Root) { evolutionMaterial_id = m.id })).ToList());
            kinds.RemoveAll(k => k.Count == 0);
            return kinds;
        }

        /// <summary>Kept in the inventory as the client's RewardDialog.GetRewardClaimMode says.</summary>
        private static bool Stashed(BaseReward reward)
        {
            return reward is ChestReward || reward is BattleBoosterReward || reward is MaterialReward || reward is EvolutionMaterialReward
                || (reward is CurrencyReward && reward.sourceType == RewardSourceType.Chest);
        }

        /// <summary>Rewards Apply knows: currency and known titans.</summary>
        private static bool CanApply(BaseReward reward)
        {
            if (reward is CurrencyReward) return ((CurrencyReward)reward).resource != null;
            if (reward is TitanLevelReward) return Config.Shared.GetTitanById(((TitanLevelReward)reward).titan_id) != null;
            return false;
        }

        /// <summary>
        /// As the client's UserRecords.ApplyReward: currency gained, a titan given at level 1 or, owned, turned into its
        /// material, a booster kept in the inventory; nothing for the rest.
        /// </summary>
        private static void Apply(PlayerTO player, BaseReward reward)
        {
            if (reward is CurrencyReward)
            {
                var res = ((CurrencyReward)reward).resource;
                Program.Gain(player, res.type, res.amount);
            }
            else if (reward is TitanLevelReward)
            {
                var titan = Config.Shared.GetTitanById(((TitanLevelReward)reward).titan_id);
                var levels = player.profileExtra.titanLevels = player.profileExtra.titanLevels ?? new TitanLevelsTO();
                var owned = levels.levels.FirstOrDefault(l => l.titanId == titan.id);
                if (owned == null || owned.level <= 0)
                {
                    if (owned == null) levels.levels = levels.levels.Concat(new[] { owned = new TitanLevelTO { titanId = titan.id, rarity = string.Empty } }).ToArray();
                    owned.level = 1;
                }
                else if (titan.duplicateTitanMaterial != null)
                {
                    AddToInventory(player, new MaterialReward(Config.Root) { material_id = titan.duplicateTitanMaterial.id });
                }
            }
            else if (reward is BattleBoosterReward)
            {
                AddToInventory(player, reward);
            }
        }

        /// <summary>As the client's UserInventory.Add: an equal stack grows (by a chest's quantity), else a stack is added.</summary>
        internal static void AddToInventory(PlayerTO player, BaseReward reward)
        {
            player.inventory = player.inventory ?? new InventoryTO();
            int quantity = reward is ChestReward ? ((ChestReward)reward).quantity : 1;
            var stack = player.inventory.items.FirstOrDefault(i => ConfigUtils.CanAggregateInventory(i.reward, reward));
            if (stack == null)
            {
                if (reward is ChestReward)
                {
                    reward = (ChestReward)reward.DeepCopy();
                    ((ChestReward)reward).quantity = 1;
                }
                stack = new InventoryItemTO { reward = reward };
                player.inventory.items = player.inventory.items.Concat(new[] { stack }).ToArray();
            }
            stack.count += quantity;
            stack.updatedTime = Program.Now();
        }

        /// <summary>As the client's UserInventory.SpendBoosts: one of the stack of each boost the battle used is taken.</summary>
        internal static void SpendBoosts(PlayerTO player, BattleReplayTO replay)
        {
            if (replay == null || replay.boostsUsed == null) return;
            foreach (var boostId in replay.boostsUsed)
            {
                var items = player.inventory != null ? player.inventory.items : new InventoryItemTO[0];
                var stack = items.FirstOrDefault(i => i.reward is BattleBoosterReward && ((BattleBoosterReward)i.reward).boost_id == boostId);
                if (stack == null)
                {
                    Console.WriteLine("  boost " + boostId + " used, none held");
                    continue;
                }
                stack.count--;
                stack.updatedTime = Program.Now();
                if (stack.count == 0) player.inventory.items = items.Where(i => i != stack).ToArray();
                Console.WriteLine("  boost " + boostId + " spent, " + stack.count + " left");
            }
        }

        private static string Describe(BaseReward reward)
        {
            if (reward is BattleBoosterReward) return "boost " + ((BattleBoosterReward)reward).boost_id;
            if (reward is TitanLevelReward) return "titan " + ((TitanLevelReward)reward).titan_id;
            if (reward is MaterialReward) return "material " + ((MaterialReward)reward).material_id;
            if (reward is EvolutionMaterialReward) return "evolution material " + ((EvolutionMaterialReward)reward).evolutionMaterial_id;
            if (reward is ChestReward) return "chest " + ((ChestReward)reward).chestId_id;
            if (reward is CurrencyReward && ((CurrencyReward)reward).resource != null) return ((CurrencyReward)reward).resource.amount + " " + ((CurrencyReward)reward).resource.type;
            return reward != null ? reward.GetType().Name : "nothing";
        }
    }
}
