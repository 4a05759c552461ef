// The game-server stand-in's work on alliances for the commands of src/comms that no screen sends (public calls of the
// game's command layer): a member's role synced; alliance projects donated to (paid, counted, each donor then waiting its
// project's cooldown, which premium skips) and completed once their resource is reached, a project on an upgrade path level by
// level, each completed level's perks going to the alliance; a relic's donations started for
// its registration fee as its relic type's project; relic wars known for the config's relics (no war is fought here, so
// none has a holder); contests started by a kingdom league or a challenge of another alliance, moved on by a nudge once
// their stage is over and ended for premium; troops asked for once the alliance has a donation portal (a notice in the alliance's chat) and donated (to the asker's
// received troops); a village layout, the leaderboard dashboard and its items, and war progress answered where
// what they name is known (their responses carry nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class AllianceWork
    {
        /// <summary>Each alliance's projects, by alliance id.</summary>
        private static readonly Dictionary<string, List<AllianceProjectStatusTO>> projects = new Dictionary<string, List<AllianceProjectStatusTO>>();
        /// <summary>Each alliance's running contest, by alliance id (a challenge's two alliances share one).</summary>
        private static readonly Dictionary<string, ContestTO> contests = new Dictionary<string, ContestTO>();
        /// <summary>Each player's latest troop request, by its clide.</summary>
        private static readonly Dictionary<string, TroopDonationRequestTO> troopRequests = new Dictionary<string, TroopDonationRequestTO>();

        internal static AllianceProjectStatusTO[] Projects(string allianceId)
        {
            List<AllianceProjectStatusTO> held;
            return projects.TryGetValue(allianceId, out held) ? held.ToArray() : new AllianceProjectStatusTO[0];
        }

        private static AllianceProjectStatusTO Project(string allianceId, string templateId, string relicId)
        {
            List<AllianceProjectStatusTO> held;
            if (!projects.TryGetValue(allianceId, out held)) projects[allianceId] = held = new List<AllianceProjectStatusTO>();
            var status = held.FirstOrDefault(p => p.projectTemplateId == templateId && (p.relicId ?? string.Empty) == (relicId ?? string.Empty));
            if (status == null) held.Add(status = new AllianceProjectStatusTO { projectTemplateId = templateId, relicId = relicId, inProgress = true });
            return status;
        }

        internal static void SyncMembership(Account acc, string role, RespSyncAllianceMembership resp)
        {
            if (acc.player.alliance != null) resp.role = role;
        }

        /// <summary>A donation of the project's resource, once the donor's cooldown is over; a relic's project only once its donations started.</summary>
        internal static string Contribute(Account acc, ReqContributeToAllianceProject c, long now)
        {
            var alliance = acc.player.alliance;
            var template = Config.Shared.GetAllianceProjectById(c.projectTemplateId);
            if (alliance == null || template == null || template.resourceRequired == null) return "no project " + c.projectTemplateId + " to donate to";
            if (!string.IsNullOrEmpty(c.relicId) && !Projects(alliance.id).Any(p => p.relicId == c.relicId)) return "no donations started for relic " + c.relicId;
            // A project on an upgrade path takes donations at the path's current level, from its first level on.
            var current = string.IsNullOrEmpty(template.upgradePath_id) ? null
                : Projects(alliance.id).FirstOrDefault(p => Config.Shared.GetAllianceProjectById(p.projectTemplateId).upgradePath_id == template.upgradePath_id);
            if (current != null ? current.projectTemplateId != template.id : template.level > 1) return "project " + template.id + " is not the current level of " + template.upgradePath_id;
            var status = Project(alliance.id, template.id, c.relicId);
            if (status.completed) return "project " + template.id + " is completed";
            var donation = status.donations.FirstOrDefault(d => d.clide == acc.clide);
            if (donation != null && donation.cooldownTimestamp > now) return acc.clide + " waits for the cooldown of " + template.id;
            if (c.amount <= 0 || !Program.Pay(acc.player, new Resource { type = template.resourceRequired.type, amount = c.amount })) return "cannot donate " + c.amount + " to " + template.id;
            if (donation == null) status.donations = status.donations.Concat(new[] { donation = new AllianceProjectDonationTO { clide = acc.clide } }).ToArray();
            donation.donated += c.amount;
            donation.cooldownTimestamp = now + template.cooldownSeconds * 1000L;
            status.totalDonated += c.amount;
            if (status.totalDonated >= template.resourceRequired.amount)
            {
                status.completed = true;
                status.inProgress = false;
                // The alliance gains the level's perks; the path's next level, if any, takes the donations from then on.
                alliance.perkIds = alliance.perkIds.Union(template.perks_id).ToArray();
                var next = Config.Shared.allianceProjects.FirstOrDefault(p => !string.IsNullOrEmpty(p.upgradePath_id) && p.upgradePath_id == template.upgradePath_id && p.level == template.level + 1);
                if (next != null)
                {
                    projects[alliance.id].Remove(status);
                    projects[alliance.id].Add(new AllianceProjectStatusTO { projectTemplateId = next.id, inProgress = true,
                        donations = status.donations.Select(d => new AllianceProjectDonationTO { clide = d.clide, cooldownTimestamp = d.cooldownTimestamp }).ToArray() });
                }
            }
            Console.WriteLine("  " + alliance.name + " project " + template.id + ": " + status.totalDonated + "/" + template.resourceRequired.amount);
            return null;
        }

        internal static string PayToSkipDonationCooldown(Account acc, ReqPayToSkipProjectDonation p, long now)
        {
            var alliance = acc.player.alliance;
            var donation = alliance == null ? null : Projects(alliance.id).Where(s => s.projectTemplateId == p.projectTemplateId)
                .SelectMany(s => s.donations).FirstOrDefault(d => d.clide == acc.clide && d.cooldownTimestamp > now);
            if (donation == null) return "no cooldown on " + p.projectTemplateId;
            if (p.spent == null || p.spent.type != ResourceType.Premium || !Program.Pay(acc.player, p.spent)) return "cannot pay to skip the cooldown";
            donation.cooldownTimestamp = 0;
            return null;
        }

        /// <summary>The relic's donations: its relic type's project, started once for the registration fee.</summary>
        internal static string StartRelicDonations(Account acc, ReqStartRelicDonations s, RespStartRelicDonations resp)
        {
            var relic = Config.Shared.relics.FirstOrDefault(r => r.id == s.relicId);
            var alliance = acc.player.alliance;
            if (relic == null || relic.relicType == null || relic.relicType.allianceProject == null || alliance == null) return "no relic " + s.relicId + " to donate to";
            if (Projects(alliance.id).Any(p => p.relicId == relic.id))
            {
                resp.status = StartStatus.AlreadyStarted;
                return null;
            }
            if (relic.relicType.registrationFee != null && !Program.Pay(acc.player, relic.relicType.registrationFee)) return "cannot pay the fee of " + relic.id;
            Project(alliance.id, relic.relicType.allianceProject.id, relic.id);
            Console.WriteLine("  " + alliance.name + " donates for relic " + relic.id);
            return null;
        }

        internal static RelicWarStateTO RelicWar(string relicId)
        {
            return Config.Shared.relics.Any(r => r.id == relicId) ? new RelicWarStateTO { relicId = relicId } : null;
        }

        internal static RelicWarStateTO[] RelicWars()
        {
            return Config.Shared.relics.Select(r => RelicWar(r.id)).ToArray();
        }

        internal static ContestTO NewContest(ContestTemplate template, long now)
        {
            var stage = template.stages.First();
            var seconds = stage.envDurationSeconds.FirstOrDefault();
            return new ContestTO { id = Guid.NewGuid().ToString(), contestTemplateId = template.id, stageId = stage.id, stageEndTime = now + (seconds != null ? seconds.value : 0) * 1000L };
        }

        internal static string StartKingdomLeague(Account acc, ReqStartKingdomLeague s, RespStartKingdomLeague resp, long now)
        {
            var template = Config.Shared.GetContestById(s.contestTemplateId);
            var alliance = acc.player.alliance;
            if (template == null || template.stages.Length == 0 || alliance == null) return "no contest " + s.contestTemplateId + " to start";
            ContestTO running;
            if (contests.TryGetValue(alliance.id, out running))
            {
                resp.status = StartStatus.AlreadyStarted;
                resp.contest = running;
                return null;
            }
            contests[alliance.id] = resp.contest = NewContest(template, now);
            Console.WriteLine("  " + alliance.name + " starts " + template.id);
            return null;
        }

        /// <summary>The running contest of the player's alliance goes out with its Sync, which the client's contests are rebuilt from.</summary>
        internal static void Synced(Account acc, RespSync sync)
        {
            ContestTO running;
            if (acc.player.alliance != null && contests.TryGetValue(acc.player.alliance.id, out running)) sync.contest = sync.contest.Concat(new[] { running }).ToArray();
        }

        /// <summary>The two alliances share a new contest, unless either is in one.</summary>
        internal static string Challenge(Account acc, IEnumerable<AllianceTO> alliances, ReqChallengeToContest c, RespChallengeToContest resp, long now)
        {
            var template = Config.Shared.GetContestById(c.contestTemplateId);
            var alliance = acc.player.alliance;
            var target = alliances.FirstOrDefault(a => a.id == c.allianceId);
            if (template == null || template.stages.Length == 0 || alliance == null || target == null || target.id == alliance.id) return "no alliance " + c.allianceId + " to challenge";
            if (contests.ContainsKey(target.id) || contests.ContainsKey(alliance.id))
            {
                resp.status = RespChallengeToContest.ChallengeStatus.TargetAlreadyInContest;
                return null;
            }
            contests[alliance.id] = contests[target.id] = NewContest(template, now);
            Console.WriteLine("  " + alliance.name + " challenges " + target.name + " to " + template.id);
            return null;
        }

        private static ContestTO Running(Account acc, string contestId)
        {
            ContestTO running;
            return acc.player.alliance != null && contests.TryGetValue(acc.player.alliance.id, out running) && running.id == contestId ? running : null;
        }

        /// <summary>The other alliances in the player's running contest of that id, or null when it has none.</summary>
        internal static string[] Opponents(Account acc, string contestId)
        {
            var running = Running(acc, contestId);
            return running == null ? null : contests.Where(p => p.Value == running && p.Key != acc.player.alliance.id).Select(p => p.Key).ToArray();
        }

        /// <summary>A contest whose stage is over moves to its next stage, or ends after its last.</summary>
        internal static string Nudge(Account acc, ReqNudgeContest n, long now)
        {
            var running = Running(acc, n.contestId);
            if (running == null || running.stageId != n.stageId) return "no contest " + n.contestId + " at stage " + n.stageId;
            if (running.stageEndTime > now) return null;
            var template = Config.Shared.GetContestById(running.contestTemplateId);
            int index = Array.FindIndex(template.stages, st => st.id == running.stageId);
            if (index + 1 < template.stages.Length)
            {
                var next = template.stages[index + 1];
                var seconds = next.envDurationSeconds.FirstOrDefault();
                running.stageId = next.id;
                running.stageEndTime = now + (seconds != null ? seconds.value : 0) * 1000L;
            }
            else
            {
                End(running);
            }
            return null;
        }

        private static void End(ContestTO contest)
        {
            foreach (var key in contests.Where(p => p.Value == contest).Select(p => p.Key).ToList()) contests.Remove(key);
        }

        internal static string PayToSkipContest(Account acc, ReqPayToSkipContest p)
        {
            var running = Running(acc, p.contestId);
            if (running == null) return "no contest " + p.contestId;
            if (p.spent == null || p.spent.type != ResourceType.Premium || !Program.Pay(acc.player, p.spent)) return "cannot pay to skip contest " + p.contestId;
            End(running);
            Console.WriteLine("  contest " + p.contestId + " skipped");
            return null;
        }

        internal static string WarProgress(Account acc)
        {
            ContestTO running;
            if (acc.player.alliance == null || !contests.TryGetValue(acc.player.alliance.id, out running)) return "no war in progress";
            var template = Config.Shared.GetContestById(running.contestTemplateId);
            return template != null && template.type == ContestType.War ? null : "no war in progress";
        }

        /// <summary>The request goes out as a notice of the alliance's chat; a request within the cooldown pays to skip it.</summary>
        internal static string RequestTroops(Account acc, Action<NotificationTO> notice, ReqRequestTroopDonation r, long now)
        {
            var player = acc.player;
            if (player.alliance == null) return "not in an alliance";
            // As the client's portal check: troops are asked for once the alliance's perks give it a donation portal.
            if (!player.alliance.perkIds.Select(Config.Shared.GetPerkById).OfType<ValueModifierPerk>().Any(p => p.perkType == PerkModifierType.AllianceMaxPortalLevel && p.value > 0))
            {
                return "no donation portal in " + player.alliance.name;
            }
            bool cooling = player.lastTroopRequestTime > 0 && player.lastTroopRequestTime + Config.Shared.globals.troopDonationReqCooldownSeconds * 1000L > now;
            if (cooling && (r.spent == null || r.spent.amount <= 0)) return "troops were asked for too recently";
            if (r.spent != null && !Program.Pay(player, r.spent)) return "cannot pay to skip the troop request cooldown";
            player.lastTroopRequestTime = now;
            var request = troopRequests[acc.clide] = new TroopDonationRequestTO { requesterClide = acc.clide, requesterName = player.profile.name, comment = r.comment };
            var note = new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.TroopDonationRequest, timestamp = now, troopDonationRequest = request };
            notice(note);
            return null;
        }

        /// <summary>A troop given to an alliance member's open request: it joins the asker's received troops.</summary>
        internal static string DonateTroop(Account acc, IEnumerable<Account> members, ReqDonateTroop d, RespDonateTroop resp, long now)
        {
            TroopDonationRequestTO request;
            var target = members.FirstOrDefault(m => m.clide == d.targetClide && m != acc);
            var troop = Config.Shared.GetTroopById(d.troopId);
            if (target == null || troop == null || !troopRequests.TryGetValue(d.targetClide, out request) || request.donations.Any(x => x.donorClide == acc.clide)
                || !Program.Pay(acc.player, d.spent))
            {
                resp.status = RespDonateTroop.DonateStatus.Failed;
                return null;
            }
            var donation = new TroopDonationTO { troopId = troop.id, donorClide = acc.clide, targetClide = target.clide };
            request.donations = request.donations.Concat(new[] { donation }).ToArray();
            target.player.receivedTroops = target.player.receivedTroops.Concat(new[] { donation }).ToArray();
            target.pending.Add(new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.TroopDonation, timestamp = now, troopDonation = donation });
            Console.WriteLine("  " + acc.clide + " donates " + troop.id + " to " + target.clide);
            return null;
        }
    }
}
