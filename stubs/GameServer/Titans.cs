// The game-server stand-in's titans: the player's titan levels, experience and rarities (its profile's titan levels),
// changed as the client's titan commands change them: a titan upgraded for its path level's cost, enhanced with the
// materials the player holds (their experience raising the level up to the rarity's and the shrine's cap, never past
// the path's last level), evolved to the next rarity with an evolution material; a titan trial's reward claimed once
// its progress is reached; the adviser titan chosen; titans set on the village's titan buildings.
using System;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class Titans
    {
        /// <summary>The player's record of the titan, made at level 0 when it has none.</summary>
        private static TitanLevelTO Of(PlayerTO player, string titanId)
        {
            var levels = player.profileExtra.titanLevels = player.profileExtra.titanLevels ?? new TitanLevelsTO();
            var owned = levels.levels.FirstOrDefault(l => l.titanId == titanId);
            if (owned == null)
            {
                owned = new TitanLevelTO { titanId = titanId, rarity = string.Empty };
                levels.levels = levels.levels.Concat(new[] { owned }).ToArray();
            }
            return owned;
        }

        /// <summary>The titan's rarity: the one it evolved to, else its base rarity.</summary>
        private static Rarity RarityOf(TitanTemplate titan, TitanLevelTO owned)
        {
            return (string.IsNullOrEmpty(owned.rarity) ? null : Config.Shared.GetRarityById(owned.rarity)) ?? titan.baseRarity;
        }

        /// <summary>The highest level the titan may reach: its rarity's maximum and the village's best shrine's, as the client's TitanLevelCap and GetMaxLevelNumber.</summary>
        private static int LevelCap(PlayerTO player, TitanTemplate titan, TitanLevelTO owned)
        {
            var shrines = player.villageLayout.entities.Select(e => Config.Shared.GetBuildingById(e.entityId)).Where(b => b != null && b.maxTitanLevel > 0).ToList();
            int cap = shrines.Count > 0 ? shrines.Max(b => b.maxTitanLevel) : 1;
            var rarity = RarityOf(titan, owned);
            return rarity != null && rarity.maxTitanLevelRange != null ? Math.Min(cap, rarity.maxTitanLevelRange.max) : cap;
        }

        /// <summary>One level up, paying the path's cost of that level, as UpgradeTitanCommand does.</summary>
        internal static string Upgrade(PlayerTO player, ReqUpgradeTitan u)
        {
            var titan = Config.Shared.GetTitanById(u.titanId);
            if (titan == null || titan.upgradePath == null) return "no titan " + u.titanId + " with an upgrade path";
            var owned = Of(player, titan.id);
            if (u.upgradeLevel != owned.level + 1) return titan.id + " is at level " + owned.level + ", not below " + u.upgradeLevel;
            if (u.upgradeLevel >= titan.upgradePath.levels.Length) return titan.id + " is at its last level " + owned.level;
            if (!Program.Pay(player, titan.upgradePath.levels[u.upgradeLevel].cost)) return "cannot pay for level " + u.upgradeLevel + " of " + titan.id;
            owned.level = u.upgradeLevel;
            return null;
        }

        /// <summary>
        /// The materials taken from the inventory and their experience given to an owned titan, for the cost per
        /// experience of its level (as TitanUtils.CalculateUpgradeCost); the answer carries its new level and experience.
        /// </summary>
        internal static string Enhance(PlayerTO player, ReqEnhanceTitan e, RespEnhanceTitan resp)
        {
            var titan = Config.Shared.GetTitanById(e.titanId);
            if (titan == null || titan.upgradePath == null) return "no titan " + e.titanId + " with an upgrade path";
            var owned = Of(player, titan.id);
            var levels = titan.upgradePath.levels;
            if (owned.level <= 0) return "the player has no " + titan.id;
            if (owned.level + 1 >= levels.Length) return titan.id + " is at its last level " + owned.level;
            if (e.rewards.Length == 0 || e.rewards.Any(m => m == null || m.material == null)) return "no known materials to enhance " + titan.id + " with";
            if (!HasAll(player, e.rewards)) return "the inventory does not hold the materials";
            int xp = e.rewards.Sum(m => (int)m.material.experienceGiven);
            var perXp = levels[owned.level].costPerEnhanceMaterialXP;
            var cost = perXp == null ? null : new Resource { type = perXp.type, amount = (int)Math.Floor(perXp.amount * xp * levels[owned.level].costPerEnhanceMaterialXPMultiplier) };
            if (!Program.Pay(player, cost)) return "cannot pay to enhance " + titan.id;
            foreach (var material in e.rewards) Take(player, material);
            owned.xp += xp;
            int cap = LevelCap(player, titan, owned);
            while (owned.level + 1 < levels.Length && owned.level + 1 <= cap && levels[owned.level + 1].experience > 0 && owned.xp >= levels[owned.level + 1].experience)
            {
                owned.xp -= (int)levels[owned.level + 1].experience;
                owned.level++;
            }
            resp.titan = new TitanLevelTO { titanId = owned.titanId, level = owned.level, xp = owned.xp, stars = owned.stars, rarity = owned.rarity, lastUsedTime = owned.lastUsedTime };
            Console.WriteLine("  " + titan.id + " is at level " + owned.level + " with " + owned.xp + " experience");
            return null;
        }

        /// <summary>An owned titan raised to the next rarity by order, its evolution material taken, as TitanEvolveDialog.Evolve does.</summary>
        internal static string Evolve(PlayerTO player, ReqEvolveTitan e)
        {
            var titan = Config.Shared.GetTitanById(e.titanId);
            if (titan == null) return "no titan " + e.titanId;
            var owned = Of(player, titan.id);
            if (owned.level <= 0) return "the player has no " + titan.id;
            if (e.reward == null || e.reward.evolutionMaterial == null) return "no known evolution material";
            var current = RarityOf(titan, owned);
            var next = Config.Shared.rarities.Where(r => current == null || r.order > current.order).OrderBy(r => r.order).FirstOrDefault();
            if (next == null) return titan.id + " is at its highest rarity";
            if (!HasAll(player, new BaseReward[] { e.reward })) return "the inventory does not hold " + e.reward.evolutionMaterial_id;
            Take(player, e.reward);
            owned.rarity = next.id;
            Console.WriteLine("  " + titan.id + " is " + next.id);
            return null;
        }

        /// <summary>A reward of a titan trial whose progress the player's titans reach, claimed once, as ClaimTitanTrialCommand does.</summary>
        internal static string ClaimTrial(PlayerTO player, ReqClaimTitanTrial c)
        {
            var trial = Config.Shared.titanTrials.FirstOrDefault(t => t.id == c.trialId);
            if (trial == null) return "no titan trial " + c.trialId;
            var reward = trial.rewardThresholds.FirstOrDefault(r => r.threshold == c.rewardThresholdAmount);
            if (reward == null) return trial.id + " has no reward at " + c.rewardThresholdAmount;
            int index = Array.IndexOf(player.titanTrialIds, trial.id);
            if (index >= 0 && player.titanTrialThresholds[index] >= reward.threshold) return "the reward at " + reward.threshold + " of " + trial.id + " is claimed";
            if (Progress(player, trial) < reward.threshold) return trial.id + " has not reached " + reward.threshold;
            if (index < 0)
            {
                player.titanTrialIds = player.titanTrialIds.Concat(new[] { trial.id }).ToArray();
                player.titanTrialThresholds = player.titanTrialThresholds.Concat(new[] { reward.threshold }).ToArray();
            }
            else
            {
                player.titanTrialThresholds[index] = reward.threshold;
            }
            Grant(player, reward.reward);
            return null;
        }

        /// <summary>The adviser chosen and given at the configured level, as ChooseAdviserCommand does.</summary>
        internal static string SelectAdvisor(PlayerTO player, ReqSelectAdvisor s)
        {
            var titan = Config.Shared.GetTitanById(s.titanId);
            if (titan == null) return "no titan " + s.titanId;
            player.profileExtra.adviserTitanId = titan.id;
            Of(player, titan.id).level = Config.Shared.globals.initAdvisorTitanLevel;
            return null;
        }

        internal static string UpdateAdviser(PlayerTO player, ReqUpdateAdviserTitan u)
        {
            var titan = Config.Shared.GetTitanById(u.adviserTitanId);
            if (titan == null) return "no titan " + u.adviserTitanId;
            player.profileExtra.adviserTitanId = titan.id;
            return null;
        }

        /// <summary>Titans (or statues) set on the village's buildings; "-" takes the titan off.</summary>
        internal static string ChangeBuildings(PlayerTO player, ReqChangeBuilding c)
        {
            foreach (var change in c.buildingsToChange)
            {
                var entity = player.villageLayout.entities.FirstOrDefault(x => x.id == (uint)change.buildingId);
                if (entity == null) return "no building " + change.buildingId;
                if (!string.IsNullOrEmpty(change.titanId) && change.titanId != "-")
                {
                    var titan = Config.Shared.GetTitanById(change.titanId);
                    if (titan == null || Of(player, titan.id).level <= 0) return "the player has no " + change.titanId;
                }
                if (!string.IsNullOrEmpty(change.statueId) && Config.Shared.GetStatueById(change.statueId) == null) return "no statue " + change.statueId;
            }
            foreach (var change in c.buildingsToChange)
            {
                var entity = player.villageLayout.entities.First(x => x.id == (uint)change.buildingId);
                entity.building = entity.building ?? new BuildingState(Config.Root);
                if (!string.IsNullOrEmpty(change.titanId)) entity.building.titanId = change.titanId == "-" ? string.Empty : change.titanId;
                if (!string.IsNullOrEmpty(change.statueId)) entity.building.statueId = change.statueId;
                Console.WriteLine("  building " + change.buildingId + " holds " + (string.IsNullOrEmpty(entity.building.titanId) ? "no titan" : entity.building.titanId));
            }
            return null;
        }

        /// <summary>A trial's progress as TitanUtils.GetProgress counts it from what the stand-in holds (levels and stars).</summary>
        private static float Progress(PlayerTO player, TitanTrial trial)
        {
            if (trial.titans.Length == 0) return 0f;
            int score = trial.titans.Where(t => t != null).Sum(t =>
            {
                var owned = Of(player, t.id);
                int value = trial.trialType == TitanTrialType.TTTLevel ? owned.level : trial.trialType == TitanTrialType.TTTMastery ? owned.stars : 0;
                return Math.Min(value, trial.amount);
            });
            return (float)score / (trial.amount * trial.titans.Length);
        }

        /// <summary>
        /// As the client's claim: a chest or booster kept in the inventory; currency gained; a titan given at level 1 or,
        /// owned, turned into its material.
        /// </summary>
        private static void Grant(PlayerTO player, BaseReward reward)
        {
            if (reward is ChestReward || reward is BattleBoosterReward)
            {
                Shop.AddToInventory(player, reward);
            }
            else if (reward is CurrencyReward)
            {
                var res = ((CurrencyReward)reward).resource;
                if (res != null) Program.Gain(player, res.type, res.amount);
            }
            else if (reward is TitanLevelReward)
            {
                var titan = Config.Shared.GetTitanById(((TitanLevelReward)reward).titan_id);
                if (titan == null) return;
                var owned = Of(player, titan.id);
                if (owned.level <= 0) owned.level = 1;
                else if (titan.duplicateTitanMaterial != null) Shop.AddToInventory(player, new MaterialReward(Config.Root) { material_id = titan.duplicateTitanMaterial_id });
            }
        }

        private static bool HasAll(PlayerTO player, BaseReward[] rewards)
        {
            var items = player.inventory != null ? player.inventory.items : new InventoryItemTO[0];
            return rewards.GroupBy(r => items.FirstOrDefault(i => ConfigUtils.CanAggregateInventory(i.reward, r)))
                .All(g => g.Key != null && g.Key.count >= g.Count());
        }

        /// <summary>One of the reward's inventory stack used up.</summary>
        private static void Take(PlayerTO player, BaseReward reward)
        {
            var item = player.inventory.items.First(i => i.count > 0 && ConfigUtils.CanAggregateInventory(i.reward, reward));
            item.count--;
            item.updatedTime = Program.Now();
            if (item.count == 0) player.inventory.items = player.inventory.items.Where(i => i != item).ToArray();
        }

    }
}
