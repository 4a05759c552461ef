// The game-server stand-in's battles: a new player's troops from its starting buildings; a campaign node started and paid
// for (the config's campaign battle cost), and its saved battle replayed here from the recorded inputs on the level's
// layout, as the client played it: the node is completed when the replay is won, and the gold raided there is the player's.
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using Raksha.Extensions;

namespace GameServerStub
{
    internal static class Battles
    {
        /// <summary>The campaign node of a group, or null.</summary>
        private static CampaignNode Node(string groupId, string nodeId)
        {
            var group = Config.Shared.GetCampaignGroupById(groupId);
            return group != null ? group.campaignNodes.FirstOrDefault(n => n.id == nodeId) : null;
        }

        /// <summary>The troops of the layout's troop-unlock buildings, each at its level.</summary>
        internal static TroopLevelTO[] StartingTroops(VillageLayout layout)
        {
            return layout.entities.Select(e => Config.Shared.GetBuildingById(e.entityId)).Where(b => b != null && b.providesTroop != null && b.providesTroop.upgradePath != null)
                .Select(b => b.providesTroop).GroupBy(t => t.upgradePath.id)
                .Select(g => new TroopLevelTO { upgradePathId = g.Key, level = g.Max(t => t.level) }).ToArray();
        }

        internal static string StartCampaign(PlayerTO player, ReqStartCampaignBattle start)
        {
            var node = Node(start.campaignGroupId, start.campaignNodeId);
            if (node == null) return "no campaign node " + start.campaignGroupId + "/" + start.campaignNodeId;
            // Playable once every earlier node of its group is completed, as the client's PlayerCampaignNode.CanPlay.
            var group = Config.Shared.GetCampaignGroupById(start.campaignGroupId);
            var earlier = group.campaignNodes.TakeWhile(n => n != node);
            if (earlier.Any(n => !player.completedCampaignNodes.Contains(n.id))) return node.id + " is not reached yet";
            return null;
        }

        internal static string PayForCampaign(PlayerTO player, ReqPayForCampaignBattle pay)
        {
            var info = pay.campaignBattleInfo;
            if (info == null || Node(info.campaignGroupId, info.campaignNodeId) == null) return "no campaign node to pay for";
            var cost = Config.Shared.battleConfig.campaignBattleCost;
            if (!Program.Pay(player, cost)) return "cannot pay " + cost.amount + " " + cost.type;
            return null;
        }

        internal static string SaveCampaign(PlayerTO player, ReqSaveCampaignBattle save)
        {
            var result = save.battleLog;
            var node = result != null ? Node(result.campaignGroupId, result.campaignNodeId) : null;
            if (node == null || node.campaignLevel == null) return "no campaign node for the battle";
            var director = Replay(node.campaignLevel.layout, result);
            if (director == null) return "the battle does not replay";
            Console.WriteLine("  campaign " + node.id + " replayed: " + director.GetDestructionDonePercent() + "% destroyed, "
                + (director.AttackerWon ? "won" : "lost") + " in " + Math.Round(director.TimeSinceStart, 1) + "s, raided "
                + string.Join(", ", director.StolenResources.GetList().Select(r => r.type + " " + r.amount)));
            if (director.AttackerWon && !player.completedCampaignNodes.Contains(node.id))
            {
                player.completedCampaignNodes = player.completedCampaignNodes.Concat(new[] { node.id }).ToArray();
            }
            foreach (var raided in director.StolenResources.GetList())
            {
                Program.Gain(player, raided.type, raided.amount);
            }
            return null;
        }

        /// <summary>A PvP battle handed out: who attacks whom, on which village snapshot and raidable gold.</summary>
        private class Pending
        {
            public Account attacker, defender;
            public PlayerToAttackTO battle;
            public BattleResultTO result;
        }

        private static readonly Dictionary<string, Pending> battles = new Dictionary<string, Pending>();

        /// <summary>Another player to attack: the one seen last; its village, the gold the PvP config lets be raided from what it holds, and the chest a win reaching the next streak stage gives.</summary>
        internal static string FindPlayerToAttack(Account acc, IEnumerable<Account> accounts, ReqFindPlayerToAttack find, RespFindPlayerToAttack resp, long now)
        {
            var defender = accounts.Where(a => a != acc && a.player.villageLayout != null && a.player.villageLayout.entities.Length > 0)
                .OrderByDescending(a => a.lastSeen).FirstOrDefault();
            if (defender == null) return "no one to attack";
            int stage = Math.Max(0, find.battleStage);
            var pvp = Config.Shared.pvpBattleConfig.Where(c => c.castleLevel == CastleLevel(acc.player.villageLayout) && c.battleStage <= stage)
                .OrderByDescending(c => c.battleStage).FirstOrDefault();
            int gold = defender.player.resources.Where(r => r.type == ResourceType.Gold).Sum(r => r.amount);
            int raidable = pvp != null ? Math.Max(0, Math.Min(gold, pvp.maxGold)) : 0;
            var battle = new PlayerToAttackTO
            {
                battleId = Guid.NewGuid().ToString(),
                battleType = BattleType.BTPvP,
                player = defender.player.DeepCopy(),
                battleStartTime = now,
                villageSnapshotTimestamp = now,
                raidable = ResourceDistributionUtils.CreateDistributedRaidable(defender.player.villageLayout, raidable),
                winResources = pvp != null && pvp.platinumReward > 0 ? new[] { new Resource { type = ResourceType.Platinum, amount = pvp.platinumReward } } : new Resource[0],
                chestsWon = Config.Shared.pvpBattleConfig.Where(c => c.castleLevel == CastleLevel(acc.player.villageLayout) && c.battleStage == stage + 1 && !string.IsNullOrEmpty(c.chest_id))
                    .Select(c => c.chest_id).Take(1).ToArray(),
            };
            battles[battle.battleId] = new Pending { attacker = acc, defender = defender, battle = battle };
            resp.playerToAttack = battle;
            Console.WriteLine("  " + acc.clide + " attacks " + defender.clide + " (" + defender.player.profile.name + "), raidable Gold " + raidable);
            return null;
        }

        private static int CastleLevel(VillageLayout layout)
        {
            var castle = layout.entities.Select(e => Config.Shared.GetBuildingById(e.entityId)).FirstOrDefault(b => b != null && b.type == BuildingType.Castle);
            return castle != null ? castle.level : 1;
        }

        internal static string PayForBattle(Account acc, ReqPayForBattle pay)
        {
            Pending pending;
            if (pay.battleId == null || !battles.TryGetValue(pay.battleId, out pending) || pending.attacker != acc) return "no battle " + pay.battleId;
            var cost = Config.Shared.battleConfig.battleCost;
            if (cost != null && !Program.Pay(acc.player, cost)) return "cannot pay " + cost.amount + " " + cost.type;
            return null;
        }

        /// <summary>
        /// The PvP battle replayed on the defender's village as it was handed out: the attacker gets the gold raided and
        /// the win rewards and chest; the defender is told of the battle (its raided gold, taken when its client reconciles it).
        /// </summary>
        internal static string SaveBattle(Account acc, ReqSaveBattle save, long now)
        {
            var result = save.battleResult;
            Pending pending;
            if (result == null || result.battleId == null || !battles.TryGetValue(result.battleId, out pending) || pending.attacker != acc) return "no battle to save";
            if (pending.result != null) return "battle " + result.battleId + " already saved";
            result.raidable = pending.battle.raidable;
            var director = Replay(pending.battle.player.villageLayout, result);
            if (director == null) return "the battle does not replay";
            int raided = director.StolenResources.Get(ResourceType.Gold);
            Console.WriteLine("  pvp " + result.battleId + " replayed: " + director.GetDestructionDonePercent() + "% destroyed, "
                + (director.AttackerWon ? "won" : "lost") + " in " + Math.Round(director.TimeSinceStart, 1) + "s, raided Gold " + raided);
            Program.Gain(acc.player, ResourceType.Gold, raided);
            if (director.AttackerWon)
            {
                foreach (var reward in pending.battle.winResources) Program.Gain(acc.player, reward.type, reward.amount);
                // The chest the win's streak reaches is opened for the attacker, its reward sent as a notification.
                foreach (var chest in pending.battle.chestsWon) Shop.Open(acc, chest, null);
            }
            result.attackerWon = director.AttackerWon;
            result.destruction = director.GetDestructionDonePercent();
            result.raidedGoldStorage = raided;
            result.reconciled = false;
            pending.result = result;
            pending.defender.pending.Add(new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.BattleResult, timestamp = now, battleResult = result.DeepCopy() });
            return null;
        }

        /// <summary>Battles fought against the player while it was away reach it with its sync, as missed notifications.</summary>
        internal static void Synced(Account acc, RespSync sync)
        {
            var missed = acc.pending.Where(n => n.type == NotificationType.BattleResult).ToList();
            sync.missedNotifications = sync.missedNotifications.Concat(missed).ToArray();
            acc.pending.RemoveAll(missed.Contains);
        }

        /// <summary>The defender's client applied its defences: the raided gold leaves its store.</summary>
        internal static string Reconcile(Account acc, ReqReconcileAttacks reconcile)
        {
            foreach (var id in reconcile.battleIds)
            {
                Pending pending;
                if (!battles.TryGetValue(id, out pending) || pending.defender != acc || pending.result == null || pending.result.reconciled) continue;
                pending.result.reconciled = true;
                int gold = acc.player.resources.Where(r => r.type == ResourceType.Gold).Sum(r => r.amount);
                Program.Gain(acc.player, ResourceType.Gold, -Math.Min(gold, pending.result.raidedGoldStorage));
            }
            return null;
        }

        /// <summary>A saved battle the player fought or defended, with the village it was fought on, to watch again.</summary>
        internal static string ReplayBattle(Account acc, ReqReplay replay, RespReplay resp)
        {
            Pending pending;
            if (replay.replayId == null || !battles.TryGetValue(replay.replayId, out pending) || pending.result == null || (pending.attacker != acc && pending.defender != acc))
                return "no replay " + replay.replayId;
            resp.battleResult = pending.result;
            resp.villageLayout = pending.battle.player.villageLayout;
            resp.titanLevels = pending.attacker.player.profileExtra.titanLevels;
            return null;
        }

        /// <summary>Plays the recorded battle again on the layout, as the client's replay does, to its end; null when it cannot.</summary>
        internal static BattleDirector Replay(VillageLayout layout, BattleResultTO result)
        {
            if (layout == null || result.replay == null) return null;
            try
            {
                var setup = new ReplayWorldSetup(layout.DeepCopy(), result);
                var world = new TileWorld(setup);
                world.WorldSession.CanRecordLogs = false;
                world.BattleDirector.Init();
                for (int i = 0; i < 20000 && world.BattleDirector.Stage != BattleDirectorStage.Finished; i++)
                {
                    world.Tick(TileWorld.TICK_DELTA_TIME);
                }
                return world.BattleDirector;
            }
            catch (Exception e)
            {
                Console.WriteLine("replay failed: " + e);
                return null;
            }
        }
    }
}
