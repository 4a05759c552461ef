// The game-server stand-in's work on the player's own state for the commands of src/comms that no screen sends (public
// calls of the game's command layer) and for a building's charges: a troop upgrade started for its target's cost,
// finished once its time is up or at once for premium; a building charged for its next charge's cost; mithril set on a
// building for its level's costs and cleared for a reset token or premium, the mithril used given back; a quest
// completed once with its currency rewards; a free top-up of stones used; a login reward claimed once a day; the
// disabled notifications kept; a promo code answered (this stand-in holds none, so every code is invalid).
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class PlayerWork
    {
        /// <summary>Each player's disabled notifications, as it last sent them.</summary>
        private static readonly Dictionary<Account, NotificationPref[]> disabledNotifications = new Dictionary<Account, NotificationPref[]>();
        /// <summary>The day (Unix days) of each player's last login reward claim.</summary>
        private static readonly Dictionary<Account, long> loginRewardDays = new Dictionary<Account, long>();
        private static readonly Dictionary<Account, int> loginRewardsClaimed = new Dictionary<Account, int>();

        /// <summary>
        /// The level of the path the player owns: its recorded level, else the level a finished building of its village provides,
        /// as the client's UserProfile unlocks the starting buildings' troops.
        /// </summary>
        private static int OwnedLevel(PlayerTO player, string pathId)
        {
            var recorded = player.troopLevels.FirstOrDefault(t => t.upgradePathId == pathId);
            if (recorded != null) return recorded.level;
            return player.villageLayout.entities
                .Where(e => e.building == null || e.building.upgradeStartTime == 0 || e.building.upgradeTargetId != e.entityId)
                .Select(e => Config.Shared.GetBuildingById(e.entityId))
                .Where(b => b != null && b.providesTroop != null && b.providesTroop.upgradePath_id == pathId)
                .Select(b => b.providesTroop.level).DefaultIfEmpty(0).Max();
        }

        private static void SetLevel(PlayerTO player, string pathId, int level)
        {
            var recorded = player.troopLevels.FirstOrDefault(t => t.upgradePathId == pathId);
            if (recorded == null) player.troopLevels = player.troopLevels.Concat(new[] { recorded = new TroopLevelTO { upgradePathId = pathId } }).ToArray();
            recorded.level = level;
        }

        /// <summary>The troop being replaced must be the one owned, the target its next level; one upgrade at a time.</summary>
        internal static string StartTroopUpgrade(PlayerTO player, ReqUpgradeTroop u)
        {
            var target = Config.Shared.GetTroopById(u.upgradeTargetTroopId);
            if (target == null || string.IsNullOrEmpty(target.upgradePath_id)) return "no troop " + u.upgradeTargetTroopId + " with an upgrade path";
            if (!string.IsNullOrEmpty(player.upgradingTroopPath)) return "already upgrading " + player.upgradingTroopPath;
            int owned = OwnedLevel(player, target.upgradePath_id);
            var troop = Config.Shared.GetTroopById(u.troopId);
            if (troop == null || troop.upgradePath_id != target.upgradePath_id || troop.level != owned) return u.troopId + " is not the owned troop of " + target.upgradePath_id;
            if (target.level != owned + 1) return target.id + " is not the next level of " + troop.id;
            if (!Program.Pay(player, target.cost, target.extraCost)) return "cannot pay for " + target.id;
            SetLevel(player, target.upgradePath_id, owned);
            player.upgradingTroopPath = target.upgradePath_id;
            player.upgradingTroopFinishTime = u.startTime + (long)target.upgradeSecs * 1000;
            return null;
        }

        /// <summary>Finishes the upgrade in progress of the troop's path, once its time is up or (skipped) for the premium spent.</summary>
        internal static string FinishTroopUpgrade(PlayerTO player, string troopId, Resource spent)
        {
            var troop = Config.Shared.GetTroopById(troopId);
            if (troop == null || string.IsNullOrEmpty(player.upgradingTroopPath) || troop.upgradePath_id != player.upgradingTroopPath) return "no upgrade of " + troopId + " in progress";
            if (spent == null && player.upgradingTroopFinishTime > Program.Now()) return "the upgrade of " + troopId + " is not done yet";
            if (spent != null && !Program.Pay(player, spent)) return "cannot pay to skip the upgrade of " + troopId;
            SetLevel(player, player.upgradingTroopPath, OwnedLevel(player, player.upgradingTroopPath) + 1);
            player.upgradingTroopPath = null;
            player.upgradingTroopFinishTime = 0;
            return null;
        }

        /// <summary>The building's next charge, paid as the client's EntityBuildingCharges.GetNextChargable names it.</summary>
        internal static string ChargeBuilding(PlayerTO player, ReqChargeBuilding c)
        {
            var entity = player.villageLayout.entities.FirstOrDefault(x => x.id == (uint)c.buildingId);
            var template = entity != null ? Config.Shared.GetBuildingById(entity.entityId) : null;
            if (template == null || template.charges.Length == 0) return "no chargeable building " + c.buildingId;
            int charges = entity.building != null ? entity.building.charges : 0;
            // Up one, or a refresh of the last charge at the top.
            if (c.newCharge != Math.Min(charges + 1, template.charges.Length) || c.newCharge < 1) return "building " + c.buildingId + " has " + charges + " charges, not below " + c.newCharge;
            var next = template.charges[charges < template.charges.Length ? charges : template.charges.Length - 1];
            if (!Program.Pay(player, next.costs)) return "cannot pay to charge " + template.id;
            entity.building = entity.building ?? new BuildingState(Config.Root);
            entity.building.charges = c.newCharge;
            entity.building.chargedTime = c.startTime;
            return null;
        }

        internal static string SetBuildingMithril(PlayerTO player, ReqSetBuildingMithril s)
        {
            var entity = player.villageLayout.entities.FirstOrDefault(x => x.id == (uint)s.buildingId);
            var template = entity != null ? Config.Shared.GetBuildingById(entity.entityId) : null;
            if (template == null || !template.mithrilUpgradeData_id.Contains(s.mithrilDataId)) return "no building " + s.buildingId + " taking mithril " + s.mithrilDataId;
            var data = Config.Shared.GetMithrilUpgradeDataById(s.mithrilDataId);
            if (data == null || s.mithrilLevel < 1 || s.mithrilLevel > data.levels.Length) return "no level " + s.mithrilLevel + " of mithril " + s.mithrilDataId;
            if (!Program.Pay(player, data.levels[s.mithrilLevel - 1].costs)) return "cannot pay for mithril " + s.mithrilDataId + " level " + s.mithrilLevel;
            entity.building = entity.building ?? new BuildingState(Config.Root);
            entity.building.mithrilUpgradeDataId_id = data.id;
            entity.building.mithrilUpgradeLevel = s.mithrilLevel;
            return null;
        }

        /// <summary>As the client's ClearBuildingMithrilCommand: a reset token, else premium, and the mithril used given back.</summary>
        internal static string ClearBuildingMithril(PlayerTO player, ReqClearBuildingMithril c)
        {
            var entity = player.villageLayout.entities.FirstOrDefault(x => x.id == (uint)c.buildingId);
            var data = entity != null && entity.building != null && !string.IsNullOrEmpty(entity.building.mithrilUpgradeDataId_id)
                ? Config.Shared.GetMithrilUpgradeDataById(entity.building.mithrilUpgradeDataId_id) : null;
            if (data == null) return "no mithril on building " + c.buildingId;
            var token = player.resources.FirstOrDefault(r => r.type == ResourceType.MithrilResetToken);
            bool paid = token != null && token.amount > 0
                ? Program.Pay(player, new Resource { type = ResourceType.MithrilResetToken, amount = 1 })
                : Program.Pay(player, new Resource { type = ResourceType.Premium, amount = Config.Shared.globals.mithrilClearBuyCost });
            if (!paid) return "cannot pay to clear mithril";
            Program.Gain(player, ResourceType.Mithril, ConfigUtils.CalcMithrilUsed(data, entity.building.mithrilUpgradeLevel));
            entity.building.mithrilUpgradeDataId_id = string.Empty;
            entity.building.mithrilUpgradeLevel = 0;
            return null;
        }

        /// <summary>A quest is completed once; its currency rewards are gained.</summary>
        internal static string CompleteQuest(PlayerTO player, ReqCompleteQuest q)
        {
            var quest = Config.Shared.GetQuestById(q.questId);
            if (quest == null) return "no quest " + q.questId;
            if (player.completedQuests.Any(c => c.id == quest.id)) return "quest " + quest.id + " is already completed";
            player.completedQuests = player.completedQuests.Concat(new[] { new CompletedQuestTO { id = quest.id, completedTime = Program.Now() } }).ToArray();
            foreach (var reward in quest.rewards.OfType<CurrencyReward>().Where(r => r.resource != null))
            {
                Program.Gain(player, reward.resource.type, reward.resource.amount);
            }
            return null;
        }

        /// <summary>One of the player's free top-ups: stones up by at most the stones cap.</summary>
        internal static string FreeTopup(PlayerTO player, ReqFreeTopup t)
        {
            if (player.profileExtra.freeBattleStoneTopups <= 0) return "no free top-up left";
            if (t.resource != ResourceType.Stones || t.amount > (int)Config.Shared.globals.stonesCap) return "a free top-up gives at most " + Config.Shared.globals.stonesCap + " stones";
            player.profileExtra.freeBattleStoneTopups--;
            Program.Gain(player, ResourceType.Stones, t.amount);
            return null;
        }

        /// <summary>
        /// One claim a day (UTC), by the claim time the client sends and never past this clock; each claim credits the next
        /// day's currency reward of the config's daily reward schedule, starting over after its last day.
        /// </summary>
        internal static string ClaimLoginReward(Account acc, ReqClaimLoginReward c)
        {
            long day = Math.Min(c.claimTime > 0 ? c.claimTime : Program.Now(), Program.Now()) / 86400000L;
            long last;
            if (loginRewardDays.TryGetValue(acc, out last) && last >= day) return "login reward already claimed today";
            loginRewardDays[acc] = day;
            int claimed;
            loginRewardsClaimed.TryGetValue(acc, out claimed);
            loginRewardsClaimed[acc] = claimed + 1;
            var schedule = Config.Shared.dailyRewardSchedule.FirstOrDefault();
            if (schedule != null && schedule.rewards.Length > 0 && schedule.rewards[claimed % schedule.rewards.Length] is CurrencyReward currency && currency.resource != null)
            {
                Program.Gain(acc.player, currency.resource.type, currency.resource.amount);
                Console.WriteLine("  login reward day " + (claimed + 1) + ": " + currency.resource.type + " " + currency.resource.amount);
            }
            return null;
        }

        internal static void UpdateDisabledNotifications(Account acc, ReqUpdateDisabledNotifications u)
        {
            disabledNotifications[acc] = u.disabledNotifications.ToArray();
            Console.WriteLine("  " + acc.clide + " disabled notifications: " + string.Join(", ", disabledNotifications[acc]));
        }

        /// <summary>No promo code is held here: each is answered invalid.</summary>
        internal static void RedeemPromoCode(ReqRedeemPromoCode r, RespRedeemPromoCode resp)
        {
            resp.result = RespRedeemPromoCode.RedeemPromoCodeResult.Invalid;
            Console.WriteLine("  promo code \"" + r.code + "\" is not known");
        }
    }
}
