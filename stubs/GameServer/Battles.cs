// The game-server stand-in's battles: a new player's troops from its starting buildings; a campaign node started and paid
// for (the config's campaign battle cost), and its saved battle replayed here from the recorded inputs on the level's
// layout, as the client played it: the node is completed when the replay is won, and the gold raided there is the player's.
// PvP, daily campaign, guardian and war-node battles are handed out against other players' villages, paid, their inputs
// kept as progress while they run (the sync's active attack) and saved by a replay; guardian mode and personal tournaments
// are entered; the debug "attack me" fights the player's own village with no troops and tells it as a defence.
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
        /// <summary>The Honour a PvP win hands out: the attacker's gain and, as far as it holds it, the defender's loss.</summary>
        private const int PvpWinHonour = 20;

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
            Shop.SpendBoosts(player, result.replay);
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
            /// <summary>The daily campaign a daily battle was handed out for.</summary>
            public string dailyCampaignId;
            /// <summary>Whether the battle's cost was paid.</summary>
            public bool paid;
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
                winResources = (pvp != null && pvp.platinumReward > 0 ? new[] { new Resource { type = ResourceType.Platinum, amount = pvp.platinumReward } } : new Resource[0])
                    .Concat(new[] { new Resource { type = ResourceType.Honour, amount = PvpWinHonour } }).ToArray(),
                chestsWon = Config.Shared.pvpBattleConfig.Where(c => c.castleLevel == CastleLevel(acc.player.villageLayout) && c.battleStage == stage + 1 && !string.IsNullOrEmpty(c.chest_id))
                    .Select(c => c.chest_id).Take(1).ToArray(),
            };
            battles[battle.battleId] = new Pending { attacker = acc, defender = defender, battle = battle };
            resp.playerToAttack = battle;
            Console.WriteLine("  " + acc.clide + " attacks " + defender.clide + " (" + defender.player.profile.name + "), raidable Gold " + raidable);
            return null;
        }

        /// <summary>A battle of the type against the defender's village as it is now, its raidable gold as a PvP battle's, kept for its pay, progress and save.</summary>
        private static PlayerToAttackTO Hand(Account acc, Account defender, BattleType type, long now)
        {
            var pvp = Config.Shared.pvpBattleConfig.Where(c => c.castleLevel == CastleLevel(acc.player.villageLayout)).OrderBy(c => c.battleStage).FirstOrDefault();
            int gold = defender.player.resources.Where(r => r.type == ResourceType.Gold).Sum(r => r.amount);
            var battle = new PlayerToAttackTO
            {
                battleId = Guid.NewGuid().ToString(),
                battleType = type,
                player = defender.player.DeepCopy(),
                battleStartTime = now,
                villageSnapshotTimestamp = now,
                raidable = ResourceDistributionUtils.CreateDistributedRaidable(defender.player.villageLayout, pvp != null ? Math.Max(0, Math.Min(gold, pvp.maxGold)) : 0),
            };
            battles[battle.battleId] = new Pending { attacker = acc, defender = defender, battle = battle };
            Console.WriteLine("  " + type + " " + battle.battleId + ": " + acc.clide + " attacks " + defender.clide + " (" + defender.player.profile.name + ")");
            return battle;
        }

        /// <summary>Other players with a village, the latest seen first.</summary>
        private static IEnumerable<Account> Others(Account acc, IEnumerable<Account> accounts)
        {
            return accounts.Where(a => a != acc && a.player.villageLayout != null && a.player.villageLayout.entities.Length > 0).OrderByDescending(a => a.lastSeen);
        }

        /// <summary>
        /// A battle against the player's own village (the debug console's "attack me"): fought at once with no troops sent,
        /// as its replay plays, and told to the player as a defence, as a PvP battle against it is.
        /// </summary>
        internal static string AttackMe(Account acc, long now)
        {
            var battle = Hand(acc, acc, BattleType.BTPvP, now);
            var result = new BattleResultTO
            {
                battleId = battle.battleId, type = BattleType.BTPvP, timestamp = (ulong)now, snapshotTimestamp = now,
                attackerClide = acc.clide, attackerName = acc.player.profile.name, defenderClide = acc.clide, defenderName = acc.player.profile.name,
                // Versioned as the client records its replays (WorldAttackerState.PopulateToSetupTo), so the defender can watch it.
                raidable = battle.raidable, replay = new BattleReplayTO { configVersion = Config.WorldConfig.battleConfigVersion, engineVersion = 12 },
            };
            var director = Replay(battle.player.villageLayout, result);
            if (director == null) return "the battle on " + acc.clide + "'s village does not replay";
            result.attackerWon = director.AttackerWon;
            result.destruction = director.GetDestructionDonePercent();
            result.raidedGoldStorage = director.StolenResources.Get(ResourceType.Gold);
            battles[battle.battleId].result = result;
            Console.WriteLine("  attack on " + acc.clide + " replayed: " + result.destruction + "% destroyed, " + (result.attackerWon ? "won" : "lost"));
            acc.pending.Add(new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.BattleResult, timestamp = now, battleResult = result.DeepCopy() });
            return null;
        }

        /// <summary>Guardian mode is joined once the player's honour reaches the config's threshold, while the feature is on.</summary>
        internal static string StartGuardianMode(Account acc)
        {
            var settings = Config.Shared.globals.guardianMode;
            if (settings == null || Config.Shared.feature == null || !ConfigUtils.Resolve(Config.Shared.feature.guardianModeEnabled, false)) return "guardian mode is off";
            if (acc.player.guardianModeActive) return "already in guardian mode";
            int honour = acc.player.resources.Where(r => r.type == ResourceType.Honour).Sum(r => r.amount);
            if (honour < settings.guardianModeHonourThreshold) return "honour " + honour + " is below " + settings.guardianModeHonourThreshold;
            acc.player.guardianModeActive = true;
            Console.WriteLine("  " + acc.clide + " joins guardian mode");
            return null;
        }

        /// <summary>
        /// Guardian battles against the other players in guardian mode, handed out for their pay and save; the request's
        /// answer has no field to carry them, so they are only kept and printed.
        /// </summary>
        internal static string FindGuardianPlayers(Account acc, IEnumerable<Account> accounts, long now)
        {
            if (!acc.player.guardianModeActive) return "not in guardian mode";
            var found = Others(acc, accounts).Where(a => a.player.guardianModeActive).Select(a => Hand(acc, a, BattleType.BTGuardian, now)).ToList();
            if (found.Count == 0) return "no one in guardian mode to attack";
            return null;
        }

        /// <summary>A handed-out battle of the type paid for at the setup's cost (the battle's own, else the battle config's).</summary>
        internal static string PayFor(Account acc, string battleId, BattleType type)
        {
            Pending pending;
            if (battleId == null || !battles.TryGetValue(battleId, out pending) || pending.attacker != acc || pending.battle.battleType != type) return "no " + type + " battle " + battleId;
            if (pending.paid) return "battle " + battleId + " is paid";
            var cost = pending.battle.cost ?? Config.Shared.battleConfig.battleCost;
            if (cost != null && !Program.Pay(acc.player, cost)) return "cannot pay " + cost.amount + " " + cost.type;
            pending.paid = true;
            return null;
        }

        /// <summary>
        /// The day's daily campaign at the node the player has reached: a battle against another player's village (the node
        /// counts along the others, the latest seen first), the day's progress starting afresh on a new day as the client's
        /// command does.
        /// </summary>
        internal static string StartDailyCampaign(Account acc, IEnumerable<Account> accounts, ReqStartDailyCampaignBattle start, RespStartDailyCampaignBattle resp, long now)
        {
            var campaign = Config.Shared.globals.dailyCampaigns.FirstOrDefault(c => c != null && c.id == start.campaignId);
            if (campaign == null) return "no daily campaign " + start.campaignId;
            var info = acc.player.dailyCampaign ?? (acc.player.dailyCampaign = new DailyCampaignInfoTO());
            if (info.currentCampaignId != campaign.id || Day(info.lastStartTime) != Day(start.startTime))
            {
                info.currentCampaignId = campaign.id;
                info.currentNodeId = 0;
                info.completed = false;
                info.raidedFromCurrentNode = new Resource[0];
            }
            if (start.campaignNode != info.currentNodeId || start.campaignNode >= Config.Shared.globals.dailyCampaignNodes) return "node " + start.campaignNode + " of " + campaign.id + " is not the one reached";
            var others = Others(acc, accounts).ToList();
            if (others.Count == 0) return "no village for the daily campaign";
            info.lastStartTime = start.startTime;
            resp.playerToAttack = Hand(acc, others[start.campaignNode % others.Count], BattleType.BTDailyCampaign, now);
            battles[resp.playerToAttack.battleId].dailyCampaignId = campaign.id;
            return null;
        }

        /// <summary>The daily campaign period (the config's, in seconds) a Unix ms time falls in.</summary>
        private static long Day(long timeMs)
        {
            var period = Config.Shared.globals.dailyCampaignPeriods.FirstOrDefault();
            return period != null && period.value > 0 ? timeMs / 1000 / period.value : 0;
        }

        /// <summary>
        /// The daily battle replayed on its village: the raided gold is the player's and counts on the node; a win moves the
        /// player to the next node, completing the campaign at the last, and gives the campaign's currency rewards there.
        /// </summary>
        internal static string SaveDailyCampaign(Account acc, ReqSaveDailyCampaignBattle save)
        {
            var result = save.battleLog;
            Pending pending;
            if (result == null || result.battleId == null || !battles.TryGetValue(result.battleId, out pending) || pending.attacker != acc || pending.dailyCampaignId == null) return "no daily campaign battle to save";
            BattleDirector director;
            string refused = ReplayHandedOut(acc, pending, result, out director);
            if (refused != null) return refused;
            int raided = director.StolenResources.Get(ResourceType.Gold);
            var info = acc.player.dailyCampaign;
            Console.WriteLine("  daily campaign " + pending.dailyCampaignId + " node " + info.currentNodeId + " replayed: " + director.GetDestructionDonePercent() + "% destroyed, "
                + (director.AttackerWon ? "won" : "lost") + ", raided Gold " + raided);
            Program.Gain(acc.player, ResourceType.Gold, raided);
            info.raidedFromCurrentNode = info.raidedFromCurrentNode.Concat(new[] { new Resource { type = ResourceType.Gold, amount = raided } }).ToArray();
            if (director.AttackerWon)
            {
                info.currentNodeId++;
                info.completed = info.currentNodeId >= Config.Shared.globals.dailyCampaignNodes;
                info.raidedFromCurrentNode = new Resource[0];
                var campaign = Config.Shared.globals.dailyCampaigns.FirstOrDefault(c => c != null && c.id == pending.dailyCampaignId);
                if (info.completed && campaign != null)
                {
                    foreach (var reward in campaign.rewards.OfType<CurrencyReward>()) Program.Gain(acc.player, reward.resource.type, reward.resource.amount);
                }
            }
            result.attackerWon = director.AttackerWon;
            result.destruction = director.GetDestructionDonePercent();
            result.raidedGoldStorage = raided;
            pending.result = result;
            return null;
        }

        /// <summary>Each player's personal tournament, by clide.</summary>
        private static readonly Dictionary<string, ContestTO> tournaments = new Dictionary<string, ContestTO>();

        /// <summary>A personal tournament of the config entered: the player's own contest at its first stage, unless it is in one.</summary>
        internal static string StartPersonalTournament(Account acc, ReqStartPersonalTournament start, RespStartPersonalTournament resp, long now)
        {
            var template = Config.Shared.GetContestById(start.contestTemplateId);
            if (template == null || !(template.contestConfig is PersonalTournamentConfig) || template.stages.Length == 0) return "no personal tournament " + start.contestTemplateId;
            ContestTO running;
            if (tournaments.TryGetValue(acc.clide, out running))
            {
                Advance(running, now);
                resp.status = StartStatus.AlreadyStarted;
                resp.contest = running;
                return null;
            }
            running = AllianceWork.NewContest(template, now);
            running.tournamentProgress = new[] { new PTProgressItemTO { clide = acc.clide, fightsRemaining = ((PersonalTournamentConfig)template.contestConfig).fightsForScoring } };
            tournaments[acc.clide] = resp.contest = running;
            Console.WriteLine("  " + acc.clide + " enters " + template.id);
            return null;
        }

        /// <summary>A tournament moves on to its next stage (the last: finished) once its stage's time is up.</summary>
        private static void Advance(ContestTO tournament, long now)
        {
            var stages = Config.Shared.GetContestById(tournament.contestTemplateId).stages;
            int index = Array.FindIndex(stages, s => s.id == tournament.stageId);
            while (tournament.stageEndTime > 0 && tournament.stageEndTime <= now && index + 1 < stages.Length)
            {
                var next = stages[++index];
                var seconds = next.envDurationSeconds.FirstOrDefault();
                tournament.stageId = next.id;
                tournament.stageEndTime += (seconds != null ? seconds.value : 0) * 1000L;
                Console.WriteLine("  tournament " + tournament.id + " moves to " + next.id);
            }
        }

        /// <summary>The start of a battle handed out to the player, kept as its progress.</summary>
        internal static string RecordStart(Account acc, ReqRecordOngoingBattleStart start)
        {
            Pending pending;
            if (start.battleId == null || !battles.TryGetValue(start.battleId, out pending) || pending.attacker != acc || pending.result != null) return "no ongoing battle " + start.battleId;
            pending.battle.progress = start.battleReplay ?? new BattleReplayTO();
            Console.WriteLine("  battle " + start.battleId + " started: " + pending.battle.progress.squads.Length + " squads, titan " + pending.battle.progress.titanConfigId);
            return null;
        }

        /// <summary>Inputs of a battle in progress, added to its progress.</summary>
        internal static string RecordInput(Account acc, ReqRecordOngoingBattleInput input)
        {
            Pending pending;
            if (input.battleId == null || !battles.TryGetValue(input.battleId, out pending) || pending.attacker != acc || pending.result != null) return "no ongoing battle " + input.battleId;
            var progress = pending.battle.progress ?? (pending.battle.progress = new BattleReplayTO());
            progress.inputs = progress.inputs.Concat(input.inputs).ToArray();
            Console.WriteLine("  battle " + input.battleId + ": " + progress.inputs.Length + " inputs recorded");
            return null;
        }

        /// <summary>The setup the player fought with last; its titan's last use is now, as the client marks it.</summary>
        internal static string UpdatePreviousSetup(PlayerTO player, ReqUpdatePreviousBattleSetup update, long now)
        {
            if (update.battleSetup == null) return "no battle setup";
            player.battleSetup = update.battleSetup;
            if (!string.IsNullOrEmpty(update.battleSetup.titanId) && player.profileExtra != null && player.profileExtra.titanLevels != null)
            {
                var titan = player.profileExtra.titanLevels.levels.FirstOrDefault(t => t.titanId == update.battleSetup.titanId);
                if (titan == null) return "no titan " + update.battleSetup.titanId;
                titan.lastUsedTime = now;
            }
            return null;
        }

        /// <summary>A war node attacked: a battle against the node's player, else a member of the other alliance in the player's running contest.</summary>
        internal static string AttackContestNode(Account acc, IEnumerable<Account> accounts, ReqAttackContestNode attack, RespAttackContestNode resp, long now)
        {
            var opponents = AllianceWork.Opponents(acc, attack.contestId);
            if (opponents == null || opponents.Length == 0) return "no contest " + attack.contestId + " with another alliance";
            var members = accounts.Where(a => a.player.alliance != null && opponents.Contains(a.player.alliance.id) && a.player.villageLayout != null && a.player.villageLayout.entities.Length > 0).ToList();
            var defender = members.FirstOrDefault(a => a.clide == attack.contestNodeId) ?? members.FirstOrDefault();
            if (defender == null) return "no one in the other alliance to attack";
            resp.playerToAttack = Hand(acc, defender, BattleType.BTWar, now);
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
        /// the win rewards (the win's Honour among them) and chest; the defender is told of the battle (its raided gold and the
        /// Honour it loses, taken when its client reconciles it).
        /// </summary>
        internal static string SaveBattle(Account acc, ReqSaveBattle save, long now)
        {
            var result = save.battleResult;
            Pending pending;
            if (result == null || result.battleId == null || !battles.TryGetValue(result.battleId, out pending) || pending.attacker != acc) return "no battle to save";
            BattleDirector director;
            string refused = ReplayHandedOut(acc, pending, result, out director);
            if (refused != null) return refused;
            int raided = director.StolenResources.Get(ResourceType.Gold);
            // A PvP battle moves the attacker's streak as the client's SaveBattleCommand does: up on a win, back to 0 on a loss.
            if (pending.battle.battleType == BattleType.BTPvP) acc.player.profileExtra.battleStage = director.AttackerWon ? acc.player.profileExtra.battleStage + 1 : 0;
            Console.WriteLine("  pvp " + result.battleId + " replayed: " + director.GetDestructionDonePercent() + "% destroyed, "
                + (director.AttackerWon ? "won" : "lost") + " in " + Math.Round(director.TimeSinceStart, 1) + "s, raided Gold " + raided + ", streak " + acc.player.profileExtra.battleStage);
            Program.Gain(acc.player, ResourceType.Gold, raided);
            EventPoints.Counted(acc, "gold-raided", raided, now);
            if (director.AttackerWon)
            {
                EventPoints.Counted(acc, "offence-won", 1, now);
                foreach (var reward in pending.battle.winResources) Program.Gain(acc.player, reward.type, reward.amount);
                // The defender loses the Honour won, as far as it holds it, when its client reconciles the battle.
                int honour = pending.battle.winResources.Where(r => r.type == ResourceType.Honour).Sum(r => r.amount);
                result.defenderHonourChange = -Math.Min(honour, pending.defender.player.resources.Where(r => r.type == ResourceType.Honour).Sum(r => r.amount));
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

        /// <summary>The player's battle in progress and its personal tournament reach it with its sync.</summary>
        internal static void Synced(Account acc, RespSync sync)
        {
            // A battle of the player's still unsaved with progress recorded is its active attack; its own tournament is among its contests.
            var active = battles.Values.LastOrDefault(p => p.attacker == acc && p.result == null && p.battle.progress != null);
            sync.activeAttack = active != null ? active.battle : null;
            ContestTO tournament;
            if (tournaments.TryGetValue(acc.clide, out tournament))
            {
                Advance(tournament, Program.Now());
                sync.contest = sync.contest.Concat(new[] { tournament }).ToArray();
            }
        }

        /// <summary>The defender's client applied its defences: the raided gold leaves its store, the Honour lost its total.</summary>
        internal static string Reconcile(Account acc, ReqReconcileAttacks reconcile)
        {
            foreach (var id in reconcile.battleIds)
            {
                Pending pending;
                if (!battles.TryGetValue(id, out pending) || pending.defender != acc || pending.result == null || pending.result.reconciled) continue;
                pending.result.reconciled = true;
                int gold = acc.player.resources.Where(r => r.type == ResourceType.Gold).Sum(r => r.amount);
                Program.Gain(acc.player, ResourceType.Gold, -Math.Min(gold, pending.result.raidedGoldStorage));
                Program.Gain(acc.player, ResourceType.Honour, pending.result.defenderHonourChange);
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
            Console.WriteLine("  replay " + replay.replayId + ": " + pending.result.attackerName + " on " + pending.result.defenderName + ", "
                + (pending.result.replay != null && pending.result.replay.inputs != null ? pending.result.replay.inputs.Length : 0) + " inputs");
            return null;
        }

        /// <summary>A handed-out battle, saved once: replayed on the village it was handed out with, the boosts it used spent.</summary>
        private static string ReplayHandedOut(Account acc, Pending pending, BattleResultTO result, out BattleDirector director)
        {
            director = null;
            if (pending.result != null) return "battle " + result.battleId + " already saved";
            result.raidable = pending.battle.raidable;
            director = Replay(pending.battle.player.villageLayout, result);
            if (director == null) return "the battle does not replay";
            Shop.SpendBoosts(acc.player, result.replay);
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
