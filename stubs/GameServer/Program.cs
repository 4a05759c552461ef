// Stand-in for the game's servers (gateway, user service and game service): a small local program
// that answers the game's framed requests on 127.0.0.1 at the "local" environment's port. It reads
// and writes them with the game's own message classes (SANetwork framing, raksha records). State
// lives in memory for the run: accounts and their players, alliances and chat. Purchases are never paid.
// New players get the starting village of the game's baked config; each batch's request types are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using com.torvinex.main.userservice;
using com.torvinex.network;
using com.torvinex.network.proto;
using com.torvinex.rpc.userservice;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using raksha;
using Raksha.Extensions;
using UnityEngine;
using UserReqType = com.torvinex.rpc.userservice.ReqRepType;

namespace GameServerStub
{
    internal class Account
    {
        public string cinta, clide, facebookId;
        public PlayerTO player;
        /// <summary>Notifications for this player, handed out with its next batch.</summary>
        public readonly List<NotificationTO> pending = new List<NotificationTO>();
        /// <summary>Server time (Unix ms) of this player's latest batch.</summary>
        public long lastSeen;
    }

    internal static class Program
    {
        private static readonly object sync = new object();
        private static readonly List<Account> accounts = new List<Account>();
        /// <summary>Every ticket handed out stays valid, so a batch racing a second login still finds its player.</summary>
        private static readonly Dictionary<string, Account> tickets = new Dictionary<string, Account>();
        private static readonly List<AllianceTO> alliances = new List<AllianceTO>();
        /// <summary>Every chat sent, with the alliance it went to (null for global chat).</summary>
        private static readonly List<KeyValuePair<string, NotificationTO>> chats = new List<KeyValuePair<string, NotificationTO>>();
        /// <summary>Each alliance member's role id, by player id.</summary>
        private static readonly Dictionary<string, string> roles = new Dictionary<string, string>();
        /// <summary>The latest request to join of each player, by player id.</summary>
        private static readonly Dictionary<string, AllianceMembershipRequestTO> requests = new Dictionary<string, AllianceMembershipRequestTO>();
        /// <summary>Every offence reported: who reported, whom or which alliance, why.</summary>
        private static readonly List<KeyValuePair<string, ReqReportOffence>> reports = new List<KeyValuePair<string, ReqReportOffence>>();

        /// <summary>Set by --debug: every player syncs with its profile's debug flag on (the game then starts its debug console).</summary>
        private static bool debugPlayers;

        /// <summary>
        /// Arguments: [port] [Resources folder holding the baked gameconfig; the game's src/Resources if left out], and
        /// anywhere the settings: --debug (players' debug flag), --cms DIR (the config updates held; stubs/GameServer/cms
        /// if left out), --log-port N (also the log endpoint, LogEndpoint.cs), --bundle-port N and --bundles DIR (also the
        /// asset-bundle host, BundleHost.cs; the game's src/Bundles if left out).
        /// </summary>
        private static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>();
            var positional = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--debug") settings[args[i]] = "on";
                else if (args[i].StartsWith("--") && i + 1 < args.Length) settings[args[i]] = args[++i];
                else positional.Add(args[i]);
            }
            args = positional.ToArray();
            debugPlayers = settings.ContainsKey("--debug");
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-server-standin");
            EngineHost.ResourcesPath = args.Length > 1 ? args[1] : FindResources();
            LogstashLogger.Instance.ServerHostname = "127.0.0.1";
            Cms.Load(settings.ContainsKey("--cms") ? settings["--cms"] : Path.Combine(SourceFolder(), "cms"));
            int port = args.Length > 0 ? int.Parse(args[0]) : LocalPort();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + port);
            if (settings.ContainsKey("--log-port")) LogEndpoint.Start(int.Parse(settings["--log-port"]));
            if (settings.ContainsKey("--bundle-port"))
            {
                BundleHost.Start(int.Parse(settings["--bundle-port"]), settings.ContainsKey("--bundles") ? settings["--bundles"] : Path.Combine(EngineHost.ResourcesPath, "..", "Bundles"));
            }
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>The game's src/Resources, found upwards from this program's build folder, else from its source folder.</summary>
        private static string FindResources([CallerFilePath] string source = "")
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return EngineHost.ResourcesPath;
        }

        /// <summary>This program's source folder (stubs/GameServer).</summary>
        private static string SourceFolder([CallerFilePath] string source = "")
        {
            return Path.GetDirectoryName(source);
        }

        /// <summary>The port of AppConfig's "local" environment (8000 there) if its config can be built here.</summary>
        private static int LocalPort()
        {
            try
            {
                return AppConfig.envConfigs["local"].networkConfig.port;
            }
            catch (Exception)
            {
                return 8000;
            }
        }

        internal static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        var headerBytes = SANetwork.ReadBlock(stream);
                        var payload = headerBytes == null ? null : SANetwork.ReadBlock(stream);
                        if (payload == null) return;
                        var header = ProtoInput.FromBytes<ClientServerMessageHeader>(headerBytes, null);
                        var reply = new ClientServerMessageHeader { tokenid = header.tokenid, service = header.service, version = header.version };
                        byte[] answer = new byte[0];
                        lock (sync)
                        {
                            if (header.service == WolfBatchCommand.SERVICE) answer = Batch(payload);
                            else if (header.service == "userservice") answer = User(payload);
                            else reply.status = HeaderStatus.UNKNOWN_SERVICE;
                        }
                        var frame = SANetwork.Frame(reply.ToBytes(), answer);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Connection ended: " + e.Message);
                }
            }
        }

        // ---- user service ----

        private static byte[] User(byte[] payload)
        {
            var req = ProtoInput.FromBytes<BaseReq>(payload, Config.Root);
            var resp = new BaseResp { id = req.id, type = req.type };
            Console.WriteLine("userservice " + req.type);
            switch (req.type)
            {
                case UserReqType.Login:
                {
                    var login = req.reqLogin ?? new ReqLogin();
                    var acc = string.IsNullOrEmpty(login.key) ? null : accounts.Find(a => a.cinta == login.key || a.player.profile.name == login.key);
                    bool fresh = acc == null;
                    if (fresh) acc = NewAccount();
                    string ticket = Guid.NewGuid().ToString("N");
                    tickets[ticket] = acc;
                    if (!string.IsNullOrEmpty(login.facebookId)) acc.facebookId = login.facebookId;
                    resp.respLogin = new RespLogin
                    {
                        authTicket = new AuthTicket { Hash = ticket, clide = acc.clide },
                        cinta = acc.cinta,
                        clide = acc.clide,
                        loginBy = login.loginBy,
                        newPlayer = fresh
                    };
                    break;
                }
                case UserReqType.RecoverLogin:
                {
                    string code = req.reqRecoverLogin != null ? req.reqRecoverLogin.recoveryCode : null;
                    var acc = accounts.Find(a => a.cinta == code || a.clide == code);
                    if (acc == null) resp.status = ResponseStatus.NOT_FOUND;
                    else resp.respRecoverLogin = new RespRecoverLogin { cinta = acc.cinta, clide = acc.clide };
                    break;
                }
                case UserReqType.ValidateAuthToken:
                    // Platform sign-in is not checked here, so the verdict stays UNKNOWN.
                    resp.respValidateAuthToken = new RespValidateAuthToken();
                    break;
                case UserReqType.GetClidesByFacebookId:
                {
                    var ids = req.reqGetClidesByFacebookId != null ? req.reqGetClidesByFacebookId.facebookIds : new string[0];
                    resp.respGetClidesByFacebookId = new RespGetClidesByFacebookId
                    {
                        clides = accounts.Where(a => a.facebookId != null && ids.Contains(a.facebookId))
                            .Select(a => new FacebookClideTO { facebookId = a.facebookId, clide = a.clide }).ToArray()
                    };
                    break;
                }
                default:
                    resp.status = ResponseStatus.ERROR;
                    resp.errorMessage = "unsupported request " + req.type;
                    break;
            }
            return resp.ToBytes();
        }

        private static Account NewAccount()
        {
            var acc = new Account { cinta = Guid.NewGuid().ToString("N"), clide = Guid.NewGuid().ToString() };
            acc.player = new PlayerTO
            {
                profile = new ProfileTO { clide = acc.clide, name = string.Empty, registrationTimestamp = Now() },
                profileExtra = new ProfileExtraTO { freeBattleStoneTopups = Config.Shared.globals.initialFreeBattleStoneTopups },
                inventory = new InventoryTO(),
                battleSetup = new BattleSetupTO(),
                dailyCampaign = new DailyCampaignInfoTO(),
                villageLayout = StartingLayout(),
                resources = StartingResources()
            };
            // The starting buildings' troops are owned at once, as the client's profile load unlocks them.
            acc.player.troopLevels = Battles.StartingTroops(acc.player.villageLayout);
            accounts.Add(acc);
            Console.WriteLine("New player " + acc.clide);
            return acc;
        }

        /// <summary>The default starting village of the game config, or an empty layout without one.</summary>
        private static VillageLayout StartingLayout()
        {
            try
            {
                var level = Config.Shared.GetCampaignLevelById(Config.GetDefaultVillageId());
                if (level != null && level.layout != null) return level.layout.DeepCopy();
            }
            catch (Exception e)
            {
                Console.WriteLine("No game config for the starting village: " + e.Message);
            }
            return new VillageLayout(Config.Root);
        }

        private static Resource[] StartingResources()
        {
            try
            {
                var g = Config.Shared.globals;
                return new[]
                {
                    new Resource { type = ResourceType.Gold, amount = (int)g.seededGold },
                    new Resource { type = ResourceType.Platinum, amount = (int)g.seededPlatinum },
                    new Resource { type = ResourceType.Premium, amount = (int)g.seededPremium },
                    new Resource { type = ResourceType.Stones, amount = (int)g.seededStones },
                    new Resource { type = ResourceType.Honour, amount = (int)g.seededHonour }
                };
            }
            catch (Exception)
            {
                return new Resource[0];
            }
        }

        // ---- game service ----

        private static byte[] Batch(byte[] payload)
        {
            var batch = ProtoInput.FromBytes<WolfServiceBatchReq>(payload, Config.Root);
            var result = new WolfServiceBatchResp { serverTime = Now() };
            if (batch.requests.Any(r => r.type != com.torvinex.wolf.commands.ReqRepType.Poll))
            {
                Console.WriteLine("wolfservice batch: " + string.Join(", ", batch.requests.Select(r => r.type)));
            }
            Account acc;
            if (!tickets.TryGetValue(batch.authenticationTicket ?? string.Empty, out acc))
            {
                result.status = RespStatus.INVALID_TICKET;
                result.errorMessage = "unknown ticket";
                return result.ToBytes();
            }
            acc.lastSeen = Now();
            result.responses = batch.requests.Select(req => Answer(acc, req)).ToArray();
            if (batch.requests.Any(r => r.type != com.torvinex.wolf.commands.ReqRepType.Poll))
            {
                Console.WriteLine("  " + acc.player.profile.clide + " has " + string.Join(", ", acc.player.resources.Select(r => r.type + " " + r.amount)));
            }
            Shop.BeforeReply(acc, batch);
            EventPoints.Tell(acc, accounts, Now());
            result.onlineNotifications = acc.pending.ToArray();
            acc.pending.Clear();
            return result.ToBytes();
        }

        /// <summary>An OK response of the request's type, its body (Req* to Resp*) made and filled in; a refused one has no body.</summary>
        private static WolfServiceResp Answer(Account acc, WolfServiceReq req)
        {
            var resp = new WolfServiceResp { id = req.id, type = req.type };
            var reqField = typeof(WolfServiceReq).GetFields().FirstOrDefault(f => typeof(RakshaItem).IsAssignableFrom(f.FieldType) && f.GetValue(req) != null);
            object body = reqField != null ? reqField.GetValue(req) : null;
            object respBody = null;
            FieldInfo respField = null;
            if (reqField != null)
            {
                string respName = "Resp" + reqField.FieldType.Name.Substring(3);
                // Alliance search and recommendations answer with a leaderboard page.
                respField = typeof(WolfServiceResp).GetFields().FirstOrDefault(f => f.FieldType.Name == respName)
                    ?? typeof(WolfServiceResp).GetField(reqField.Name)
                    ?? (body is ReqFindAlliance || body is ReqGetAllianceRecommendations ? typeof(WolfServiceResp).GetField("leaderboard") : null);
                if (respField != null && typeof(RakshaItem).IsAssignableFrom(respField.FieldType))
                {
                    respBody = Activator.CreateInstance(respField.FieldType);
                    SetOk(respBody);
                    respField.SetValue(resp, respBody);
                }
            }
            string refused = Apply(acc, body, respBody);
            if (refused != null)
            {
                // Refused with the game's per-response status and no OK body, so the command's own failure path runs: a body that carries
                // its own status is sent blank (its first, not Ok, status), any other is left out. Nothing of the request is recorded.
                resp.status = RespStatus.ERROR;
                if (respBody != null) respField.SetValue(resp, respBody.GetType().GetField("status") != null ? Activator.CreateInstance(respField.FieldType) : null);
                Console.WriteLine("refused " + req.type + ": " + refused);
            }
            return resp;
        }

        /// <summary>Sets a "status" enum field of a response body to its Ok value, when it has one.</summary>
        private static void SetOk(object respBody)
        {
            var status = respBody.GetType().GetField("status");
            if (status != null && status.FieldType.IsEnum)
            {
                var ok = Enum.GetNames(status.FieldType).FirstOrDefault(n => n.Equals("ok", StringComparison.OrdinalIgnoreCase));
                if (ok != null) status.SetValue(respBody, Enum.Parse(status.FieldType, ok));
            }
        }

        /// <summary>Records the request on the player as the client's command does locally; gives why it is refused, or null.</summary>
        private static string Apply(Account acc, object body, object respBody)
        {
            var player = acc.player;
            var layout = player.villageLayout;
            switch (body)
            {
                case ReqSync _:
                    var s = (RespSync)respBody;
                    StartHarvestClocks(layout);
                    s.player = player;
                    s.eventScore = EventPoints.Of(acc, accounts);
                    player.profile.debug = debugPlayers;
                    // What came while the player was away is handed over once its profile is loaded, as missed notifications.
                    s.missedNotifications = acc.pending.ToArray();
                    acc.pending.Clear();
                    Cms.AddVersions(s);
                    Shop.Synced(acc);
                    Battles.Synced(acc, s);
                    AllianceWork.Synced(acc, s);
                    break;
                case ReqGetCMS cms:
                    return Cms.Answer(cms, (RespGetCMS)respBody);
                case ReqVisitPlayer v:
                    var visited = accounts.Find(a => a.clide == v.clide);
                    ((RespVisitPlayer)respBody).player = visited != null ? visited.player : null;
                    break;
                case ReqNameVillage n:
                    player.profile.name = n.villageName;
                    break;
                case ReqSetPersonalFlag f:
                    player.profile.flag = f.flag;
                    break;
                case ReqEditVillage e:
                    var unknown = e.moveBuildings.FirstOrDefault(m => !layout.entities.Any(x => x.id == m.id));
                    if (unknown != null) return "no building " + unknown.id;
                    foreach (var move in e.moveBuildings)
                    {
                        var entity = layout.entities.FirstOrDefault(x => x.id == move.id);
                        if (entity != null) { entity.x = move.newX; entity.y = move.newY; }
                    }
                    break;
                case ReqBuyBuilding b:
                    var bought = Config.Shared.GetBuildingById(b.targetTemplateId);
                    if (bought == null) return "unknown building " + b.targetTemplateId;
                    // The client is never told another id, so the building keeps the one it made (one above the highest it knows).
                    if (b.buildingId <= 0 || layout.entities.Any(x => x.id == (uint)b.buildingId)) return "building id " + b.buildingId + " is taken";
                    if (!Pay(player, bought.cost, bought.extraCost)) return "cannot pay for " + bought.id;
                    layout.entities = layout.entities.Concat(new[] { new LayoutEntity(Config.Root)
                    {
                        type = LayoutEntityType.Building, entityId = b.targetTemplateId, x = b.x, y = b.y, id = (uint)b.buildingId,
                        building = new BuildingState(Config.Root) { upgradeStartTime = b.startTime, upgradeTargetId = b.targetTemplateId }
                    } }).ToArray();
                    break;
                case ReqUpgradeBuilding u:
                    var upgraded = layout.entities.FirstOrDefault(x => x.id == (uint)u.buildingId);
                    var current = upgraded != null ? Config.Shared.GetBuildingById(upgraded.entityId) : null;
                    if (current == null) return "no building " + u.buildingId;
                    if (upgraded.building != null && upgraded.building.upgradeStartTime > 0) return "building " + u.buildingId + " is already at work";
                    // No target is a removal, of obstacles only, paying the building's own cost; an upgrade pays its target's.
                    bool removal = string.IsNullOrEmpty(u.upgradeTargetTemplateId);
                    if (removal && !EntityConfigUtils.HasTag(current, "obstacle")) return current.id + " cannot be removed";
                    var upgradeTarget = removal ? current : Config.Shared.GetBuildingById(u.upgradeTargetTemplateId);
                    if (upgradeTarget == null) return "unknown building " + u.upgradeTargetTemplateId;
                    if (!Pay(player, upgradeTarget.cost, upgradeTarget.extraCost)) return "cannot pay for " + upgradeTarget.id;
                    upgraded.building = upgraded.building ?? new BuildingState(Config.Root);
                    upgraded.building.upgradeStartTime = u.startTime;
                    upgraded.building.upgradeTargetId = removal ? string.Empty : upgradeTarget.id;
                    break;
                case ReqFinishBuilding fin:
                    var finished = layout.entities.FirstOrDefault(x => x.id == (uint)fin.buildingId);
                    if (finished == null || finished.building == null || finished.building.upgradeStartTime == 0) return "building " + fin.buildingId + " is not at work";
                    if (WorkLeftMs(finished) > 0) return "the work of " + finished.entityId + " is not done yet";
                    FinishWork(layout, fin.buildingId);
                    break;
                case ReqPayToSkipBuilding skip:
                    var skipped = layout.entities.FirstOrDefault(x => x.id == (uint)skip.buildingId);
                    if (skipped == null || skipped.building == null || skipped.building.upgradeStartTime == 0) return "building " + skip.buildingId + " is not at work";
                    // The premium the client's TimeCost asks for the time left, counted from now or from a few seconds before (the way here).
                    int due = TimeCost.GetCostForTime(TimeSpan.FromMilliseconds(WorkLeftMs(skipped)));
                    int dueBefore = TimeCost.GetCostForTime(TimeSpan.FromMilliseconds(WorkLeftMs(skipped) + SkipLeewayMs));
                    int offered = skip.spent != null && skip.spent.type == ResourceType.Premium ? skip.spent.amount : 0;
                    if (offered < due || offered > dueBefore) return "skipping the work of " + skipped.entityId + " costs " + due + " premium, not " + offered;
                    if (offered > 0 && !Pay(player, skip.spent)) return "cannot pay to skip the work of " + skipped.entityId;
                    FinishWork(layout, skip.buildingId);
                    break;
                case ReqSellBuilding sell:
                    var sold = layout.entities.FirstOrDefault(x => x.id == (uint)sell.buildingId);
                    var soldTemplate = sold != null ? Config.Shared.GetBuildingById(sold.entityId) : null;
                    if (soldTemplate == null) return "no building " + sell.buildingId;
                    // Sellable as the client's EntityBuilding.IsSellable: not at work and with a sell value, which is refunded.
                    if ((sold.building != null && sold.building.upgradeStartTime > 0) || soldTemplate.sellValue == null || soldTemplate.sellValue.amount <= 0)
                    {
                        return soldTemplate.id + " cannot be sold";
                    }
                    Gain(player, soldTemplate.sellValue.type, soldTemplate.sellValue.amount);
                    layout.entities = layout.entities.Where(x => x.id != (uint)sell.buildingId).ToArray();
                    break;
                case ReqHarvestResource hr:
                    var producer = layout.entities.FirstOrDefault(x => x.id == (uint)hr.buildingId);
                    var production = producer != null ? Config.Shared.GetBuildingById(producer.entityId) : null;
                    if (production == null || production.productionResource == ResourceType.NA) return "no production building " + hr.buildingId;
                    producer.building = producer.building ?? new BuildingState(Config.Root);
                    // Harvested at the client's time, never past this clock, and never more than the client counted.
                    long harvestTime = hr.harvestTime > 0 ? Math.Min(hr.harvestTime, Now()) : Now();
                    int harvested = Produced(production, producer.building, harvestTime);
                    if (hr.harvested != null && hr.harvested.amount < harvested) harvested = Math.Max(0, hr.harvested.amount);
                    Gain(player, production.productionResource, harvested);
                    producer.building.lastHarvestTime = harvestTime;
                    break;
                case ReqHarvestStones h:
                    AddResource(player, ResourceType.Stones, h.harvested);
                    break;
                case ReqSendChat c:
                    SendChat(acc, c);
                    break;
                case ReqGetChat _:
                    string allianceId = player.alliance != null ? player.alliance.id : null;
                    // The history goes out as this batch's notifications (the client drops ones it has seen).
                    acc.pending.AddRange(chats.Where(x => (x.Key == null || x.Key == allianceId) && !acc.pending.Contains(x.Value)).Select(x => x.Value));
                    break;
                case ReqCreateAlliance ca:
                    if (player.alliance != null) return "already in alliance " + player.alliance.name;
                    if (string.IsNullOrEmpty(ca.name)) return "no alliance name";
                    if (!Pay(player, Config.Shared.globals.allianceCreateCost)) return "cannot pay for an alliance";
                    var alliance = new AllianceTO { id = Guid.NewGuid().ToString(), name = ca.name, level = 1, totalLevel = 1 };
                    alliances.Add(alliance);
                    player.alliance = alliance;
                    roles[acc.clide] = Config.Shared.globals.allianceCreatorRole_id;
                    ((RespCreateAlliance)respBody).allianceId = alliance.id;
                    ((RespCreateAlliance)respBody).alliance = alliance;
                    break;
                case ReqFindAlliance find:
                    string term = (find.searchTerm ?? string.Empty).ToLowerInvariant();
                    AllianceList(respBody, alliances.Where(a => (a.name ?? string.Empty).ToLowerInvariant().Contains(term)));
                    break;
                case ReqGetAllianceRecommendations _:
                    AllianceList(respBody, alliances.Where(a => player.alliance == null || a.id != player.alliance.id).OrderByDescending(a => a.honor).Take(20));
                    break;
                case ReqRequestMembership m:
                    var target = alliances.Find(a => a.id == m.allianceId);
                    var asked = (RespRequestMembership)respBody;
                    if (target == null) { asked.status = RespRequestMembership.RequestMembershipStatus.Closed; break; }
                    if (Members(target.id).Count() >= MaxMembers()) { asked.status = RespRequestMembership.RequestMembershipStatus.Full; break; }
                    asked.status = RespRequestMembership.RequestMembershipStatus.Ok;
                    // An open alliance takes the player at once; another one waits for a member who may approve joiners.
                    bool open = target.type == AllianceMembershipType.Open;
                    var request = new AllianceMembershipRequestTO
                    {
                        allianceId = target.id, allianceName = target.name, clide = acc.clide, playerName = player.profile.name, playerFlag = player.profile.flag,
                        status = open ? AllianceMembershipRequestTO.AllianceMembershipStatus.Approved : AllianceMembershipRequestTO.AllianceMembershipStatus.Requested
                    };
                    requests[acc.clide] = request;
                    if (open) acc.pending.Add(Membership(request));
                    else AllianceNotice(target.id, Membership(request));
                    break;
                case ReqApproveMembership am:
                    var approver = player.alliance != null ? Config.Shared.GetAllianceRoleConfigById(Role(acc.clide)) : null;
                    if (approver == null || !approver.approveJoiner) return "not allowed to answer join requests";
                    AllianceMembershipRequestTO waiting;
                    if (!requests.TryGetValue(am.clide ?? string.Empty, out waiting) || waiting.allianceId != player.alliance.id
                        || waiting.status != AllianceMembershipRequestTO.AllianceMembershipStatus.Requested)
                    {
                        return "no join request of " + am.clide;
                    }
                    waiting.status = am.approved ? AllianceMembershipRequestTO.AllianceMembershipStatus.Approved : AllianceMembershipRequestTO.AllianceMembershipStatus.Rejected;
                    var answered = Membership(waiting);
                    // The answer takes the request's place in the chat history, so a later session shows no open request.
                    chats.RemoveAll(x => x.Key == waiting.allianceId && x.Value.membership != null && x.Value.membership.clide == am.clide);
                    AllianceNotice(player.alliance.id, answered);
                    var requester = accounts.Find(a => a.clide == am.clide);
                    if (requester != null) requester.pending.Add(answered);
                    break;
                case ReqClaimMembership cm:
                    AllianceMembershipRequestTO approved;
                    var claimed = alliances.Find(a => a.id == cm.allianceId);
                    if (claimed == null || !requests.TryGetValue(acc.clide, out approved) || approved.allianceId != claimed.id
                        || approved.status != AllianceMembershipRequestTO.AllianceMembershipStatus.Approved)
                    {
                        return "no approved request to join " + cm.allianceId;
                    }
                    requests.Remove(acc.clide);
                    player.alliance = claimed;
                    roles[acc.clide] = Config.Shared.globals.allianceDefaultRole_id;
                    ((RespClaimMembership)respBody).alliance = claimed;
                    ((RespClaimMembership)respBody).eventScore = EventPoints.Of(acc, accounts);
                    break;
                case ReqGetAllianceMembers gm:
                    ((RespGetAllianceMembers)respBody).members = Members(gm.allianceId)
                        .Select(a => new AllianceMemberTO { clide = a.clide, name = a.player.profile.name, flag = a.player.profile.flag, honor = Honour(a.player), role_id = Role(a.clide) })
                        .ToArray();
                    break;
                case ReqLeaveAlliance leave:
                    if (player.alliance == null) return "not in an alliance";
                    var others = Members(player.alliance.id).Where(a => a != acc).ToList();
                    if (Role(acc.clide) == Config.Shared.globals.allianceCreatorRole_id && others.Count > 0)
                    {
                        // The leaving creator hands the crown to the member it picked.
                        var king = others.Find(a => a.clide == leave.newKing);
                        if (king == null) return "no successor among the members";
                        roles[king.clide] = Config.Shared.globals.allianceCreatorRole_id;
                    }
                    if (others.Count == 0) alliances.Remove(player.alliance);
                    player.alliance = null;
                    roles.Remove(acc.clide);
                    break;
                case ReqKickMember kick:
                    var kicked = player.alliance != null ? Members(player.alliance.id).FirstOrDefault(a => a.clide == kick.clide && a != acc) : null;
                    var kickStatus = kicked != null && MayChange(acc.clide, Role(kicked.clide)) ? RespKickMember.KickStatus.Ok : RespKickMember.KickStatus.NotAllowed;
                    ((RespKickMember)respBody).status = kickStatus;
                    if (kickStatus != RespKickMember.KickStatus.Ok) break;
                    kicked.player.alliance = null;
                    roles.Remove(kicked.clide);
                    break;
                case ReqChangeRole cr:
                    var changed = player.alliance != null ? Members(player.alliance.id).FirstOrDefault(a => a.clide == cr.clide && a != acc) : null;
                    bool crown = cr.newRole == Config.Shared.globals.allianceCreatorRole_id;
                    // The creator may hand on its own role; other changes need both roles among those the changer's role may change.
                    bool allowed = changed != null && Config.Shared.GetAllianceRoleConfigById(cr.newRole) != null
                        && (crown ? Role(acc.clide) == cr.newRole : MayChange(acc.clide, Role(changed.clide)) && MayChange(acc.clide, cr.newRole));
                    ((RespChangeRole)respBody).status = allowed ? RespChangeRole.ChangeStatus.Ok : RespChangeRole.ChangeStatus.NotAllowed;
                    if (!allowed) break;
                    roles[changed.clide] = cr.newRole;
                    if (crown) roles[acc.clide] = Config.Shared.globals.allianceDefaultRole_id;
                    break;
                case ReqSetAllianceFlag flag:
                    var flagger = player.alliance != null ? Config.Shared.GetAllianceRoleConfigById(Role(acc.clide)) : null;
                    if (flagger == null || !flagger.canChangeFlag) return "not allowed to change the alliance flag";
                    if (flag.flag == null) return "no flag";
                    player.alliance.flag = flag.flag;
                    Console.WriteLine("  " + player.alliance.name + " flag: " + flag.flag.background_id + ", " + flag.flag.foreground_id + ", " + flag.flag.emblem_id);
                    // The other members' copies are refreshed at their next poll.
                    var updated = new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.AllianceInfoUpdated, timestamp = Now(), alliance = player.alliance };
                    foreach (var member in Members(player.alliance.id).Where(a => a != acc)) member.pending.Add(updated);
                    break;
                case ReqUpdateAllianceSettings settings:
                    var setter = player.alliance != null ? Config.Shared.GetAllianceRoleConfigById(Role(acc.clide)) : null;
                    if (setter == null || !setter.canChangeSettings) return "not allowed to change the alliance settings";
                    player.alliance.type = settings.type;
                    player.alliance.motd = settings.motd;
                    player.alliance.motto = settings.moto;
                    break;
                case ReqReportOffence report:
                    reports.Add(new KeyValuePair<string, ReqReportOffence>(acc.clide, report));
                    Console.WriteLine("report by " + acc.clide + ": " + report.reason + " " + (report.clide ?? report.allianceId)
                        + (report.reportedMessage != null && report.reportedMessage.chat != null ? " for \"" + report.reportedMessage.chat.message + "\"" : string.Empty));
                    break;
                case ReqGetAllianceProjects gp:
                    if (!alliances.Any(a => a.id == gp.allianceId)) return "no alliance " + gp.allianceId;
                    ((RespGetAllianceProjects)respBody).projects = AllianceWork.Projects(gp.allianceId);
                    break;
                case ReqOnlineStatus _:
                    if (player.alliance == null) return "not in an alliance";
                    // Online while its polls keep coming (the client polls every 6 s).
                    ((RespOnlineStatus)respBody).onlineStatus = Members(player.alliance.id)
                        .Select(a => new OnlineStatusTO { clide = a.clide, online = Now() - a.lastSeen < 30000, lastOnlineTime = a.lastSeen }).ToArray();
                    break;
                case ReqLeaderboard l:
                    ((RespLeaderboard)respBody).leaderboard = Leaderboard(acc, l);
                    break;
                case ReqStartPurchase sp:
                    Shop.StartPurchase(sp, (RespStartPurchase)respBody);
                    break;
                case ReqBuyResource br:
                    return Shop.BuyResource(player, br);
                case ReqBuyChest bc:
                    return Shop.BuyChest(acc, bc);
                case ReqConsumeInventory ci:
                    return Shop.ConsumeInventory(acc, ci);
                case ReqClaimReward cr:
                    return Shop.ClaimReward(acc, cr);
                case ReqUpgradeTitan ut:
                    return Titans.Upgrade(player, ut);
                case ReqEnhanceTitan et:
                    return Titans.Enhance(player, et, (RespEnhanceTitan)respBody);
                case ReqEvolveTitan evo:
                    return Titans.Evolve(player, evo);
                case ReqClaimTitanTrial ctt:
                    return Titans.ClaimTrial(player, ctt);
                case ReqSelectAdvisor sa:
                    return Titans.SelectAdvisor(player, sa);
                case ReqUpdateAdviserTitan uat:
                    return Titans.UpdateAdviser(player, uat);
                case ReqChangeBuilding cb:
                    return Titans.ChangeBuildings(player, cb);
                case ReqStartCampaignBattle scb:
                    return Battles.StartCampaign(player, scb);
                case ReqPayForCampaignBattle pcb:
                    return Battles.PayForCampaign(player, pcb);
                case ReqSaveCampaignBattle saveCampaign:
                    return Battles.SaveCampaign(player, saveCampaign);
                case ReqFindPlayerToAttack findPlayer:
                    return Battles.FindPlayerToAttack(acc, accounts, findPlayer, (RespFindPlayerToAttack)respBody, Now());
                case ReqPayForBattle payBattle:
                    return Battles.PayForBattle(acc, payBattle);
                case ReqSaveBattle saveBattle:
                    return Battles.SaveBattle(acc, saveBattle, Now());
                case ReqReconcileAttacks reconcile:
                    return Battles.Reconcile(acc, reconcile);
                case ReqReplay replay:
                    return Battles.ReplayBattle(acc, replay, (RespReplay)respBody);
                case ReqAttackMe _:
                    return Battles.AttackMe(acc, Now());
                case ReqStartGuardianMode _:
                    return Battles.StartGuardianMode(acc);
                case ReqFindGuardianModePlayersToAttack _:
                    return Battles.FindGuardianPlayers(acc, accounts, Now());
                case ReqPayForGuardianModeBattle pgb:
                    return Battles.PayFor(acc, pgb.battleId, BattleType.BTGuardian);
                case ReqStartDailyCampaignBattle sdc:
                    return Battles.StartDailyCampaign(acc, accounts, sdc, (RespStartDailyCampaignBattle)respBody, Now());
                case ReqPayForDailyCampaignBattle pdc:
                    return Battles.PayFor(acc, pdc.battleId, BattleType.BTDailyCampaign);
                case ReqSaveDailyCampaignBattle sdcb:
                    return Battles.SaveDailyCampaign(acc, sdcb);
                case ReqStartPersonalTournament spt:
                    return Battles.StartPersonalTournament(acc, spt, (RespStartPersonalTournament)respBody, Now());
                case ReqRecordOngoingBattleStart rbs:
                    return Battles.RecordStart(acc, rbs);
                case ReqRecordOngoingBattleInput rbi:
                    return Battles.RecordInput(acc, rbi);
                case ReqUpdatePreviousBattleSetup upbs:
                    return Battles.UpdatePreviousSetup(player, upbs, Now());
                case ReqAttackContestNode acn:
                    return Battles.AttackContestNode(acc, accounts, acn, (RespAttackContestNode)respBody, Now());
                case ReqConsumePurchase _:
                    var consumed = (RespConsumePurchase)respBody;
                    consumed.result = PurchaseResult.REJECTED;
                    consumed.retry = false;
                    consumed.showError = true;
                    break;
                case ReqUpgradeTroop utr:
                    return PlayerWork.StartTroopUpgrade(player, utr);
                case ReqFinishTroop ft:
                    return PlayerWork.FinishTroopUpgrade(player, ft.troopId, null);
                case ReqPayToSkipTroop st:
                    return PlayerWork.FinishTroopUpgrade(player, st.troopId, st.spent ?? new Resource { type = ResourceType.Premium });
                case ReqChargeBuilding chb:
                    return PlayerWork.ChargeBuilding(player, chb);
                case ReqSetBuildingMithril sbm:
                    return PlayerWork.SetBuildingMithril(player, sbm);
                case ReqClearBuildingMithril cbm:
                    return PlayerWork.ClearBuildingMithril(player, cbm);
                case ReqCompleteQuest cq:
                    return PlayerWork.CompleteQuest(player, cq);
                case ReqFreeTopup ftu:
                    return PlayerWork.FreeTopup(player, ftu);
                case ReqClaimLoginReward clr:
                    return PlayerWork.ClaimLoginReward(acc, clr);
                case ReqUpdateDisabledNotifications udn:
                    PlayerWork.UpdateDisabledNotifications(acc, udn);
                    break;
                case ReqRedeemPromoCode rpc:
                    PlayerWork.RedeemPromoCode(rpc, (RespRedeemPromoCode)respBody);
                    break;
                case ReqLatencyReport lr:
                    return PlayerSettingsWork.LatencyReport(acc, lr);
                case ReqRegisterDevice rd:
                    return PlayerSettingsWork.RegisterDevice(acc, rd);
                case ReqUpdateSwitches us:
                    return PlayerSettingsWork.UpdateSwitches(acc, us);
                case ReqSetInAppPurchaseTimelines siap:
                    return PlayerSettingsWork.SetInAppPurchaseTimelines(acc, siap);
                case ReqUpdatePushNotificationTimes upn:
                    PlayerSettingsWork.UpdatePushNotificationTimes(acc, upn);
                    break;
                case ReqUpdateRateGame urg:
                    PlayerSettingsWork.UpdateRateGame(acc, urg);
                    break;
                case ReqUpdateRoosters ur:
                    return PlayerSettingsWork.UpdateRoosters(acc, ur);
                case ReqUpdateFriends uf:
                    PlayerSettingsWork.UpdateFriends(acc, accounts, uf, (RespUpdateFriends)respBody);
                    break;
                case ReqHarvestTavern ht:
                    return PlayerSettingsWork.HarvestTavern(acc, accounts, ht);
                case ReqWatchAccessoryToken _:
                    PlayerSettingsWork.WatchAccessoryToken(acc, (RespWatchAccessoryToken)respBody);
                    break;
                case ReqGetPossibleRewards gpr:
                    return PlayerSettingsWork.GetPossibleRewards(gpr, (RespGetPossibleRewards)respBody);
                case ReqSyncAllianceMembership _:
                    AllianceWork.SyncMembership(acc, Role(acc.clide), (RespSyncAllianceMembership)respBody);
                    break;
                case ReqContributeToAllianceProject cap:
                    return AllianceWork.Contribute(acc, cap, Now());
                case ReqPayToSkipProjectDonation spd:
                    return AllianceWork.PayToSkipDonationCooldown(acc, spd, Now());
                case ReqStartRelicDonations srd:
                    return AllianceWork.StartRelicDonations(acc, srd, (RespStartRelicDonations)respBody);
                case ReqGetRelicWarState grw:
                    ((RespGetRelicWarState)respBody).relic = AllianceWork.RelicWar(grw.relicId);
                    if (((RespGetRelicWarState)respBody).relic == null) return "no relic " + grw.relicId;
                    break;
                case ReqGetAllRelicWarsState _:
                    ((RespGetAllRelicWarsState)respBody).relics = AllianceWork.RelicWars();
                    break;
                case ReqStartKingdomLeague skl:
                    return AllianceWork.StartKingdomLeague(acc, skl, (RespStartKingdomLeague)respBody, Now());
                case ReqChallengeToContest ctc:
                    return AllianceWork.Challenge(acc, alliances, ctc, (RespChallengeToContest)respBody, Now());
                case ReqNudgeContest nc:
                    return AllianceWork.Nudge(acc, nc, Now());
                case ReqPayToSkipContest psc:
                    return AllianceWork.PayToSkipContest(acc, psc);
                case ReqGetWarProgress _:
                    return AllianceWork.WarProgress(acc);
                case ReqRequestTroopDonation rtd:
                    return AllianceWork.RequestTroops(acc, note => AllianceNotice(player.alliance.id, note), rtd, Now());
                case ReqDonateTroop dt:
                    return AllianceWork.DonateTroop(acc, player.alliance != null ? Members(player.alliance.id) : new Account[0], dt, (RespDonateTroop)respBody, Now());
                case ReqFetchVillageLayout fvl:
                    // The layout goes nowhere (the response has no field for it): a known player's is answered OK.
                    if (!accounts.Any(a => a.clide == fvl.clide)) return "no player " + fvl.clide;
                    break;
                case ReqLeaderboardItemDetail lid:
                    if (!alliances.Any(a => a.id == lid.allianceId)) return "no alliance " + lid.allianceId;
                    break;
                case ReqLeaderboardDashboard _:
                    // The dashboard's answer has no body the client reads; the player is the ticket's.
                    break;
                case ReqLeaderboardEventRewardData rd:
                    return EventPoints.Rewards(rd, (RespLeaderboardEventRewardData)respBody);
                case ReqPoll _:
                    // The player's pending notifications go out with every batch (Batch).
                    break;
                default:
                    // A request this stand-in does no work for is answered with an error, not a blank OK.
                    return "no work for " + (body != null ? body.GetType().Name : "a request without a body");
            }
            return null;
        }

        /// <summary>The players in an alliance.</summary>
        private static IEnumerable<Account> Members(string allianceId)
        {
            return accounts.Where(a => a.player.alliance != null && a.player.alliance.id == allianceId);
        }

        private static long MaxMembers()
        {
            uint cap = Config.Shared.globals.allianceMaxMembers;
            return cap > 0 ? cap : 50;
        }

        private static string Role(string clide)
        {
            string role;
            return roles.TryGetValue(clide, out role) ? role : Config.Shared.globals.allianceDefaultRole_id;
        }

        /// <summary>Whether the player's role may change (or remove) members of the role, as its changeRoles name them.</summary>
        private static bool MayChange(string clide, string roleId)
        {
            var role = Config.Shared.GetAllianceRoleConfigById(Role(clide));
            return role != null && role.changeRoles_id.Contains(roleId);
        }

        private static NotificationTO Membership(AllianceMembershipRequestTO request)
        {
            return new NotificationTO
            {
                id = Guid.NewGuid().ToString(), type = NotificationType.AllianceMembership, timestamp = Now(),
                membership = new AllianceMembershipRequestTO { allianceId = request.allianceId, allianceName = request.allianceName, clide = request.clide,
                    playerName = request.playerName, playerFlag = request.playerFlag, status = request.status }
            };
        }

        /// <summary>A notice for the alliance's chat: kept with its chat history and sent to its members.</summary>
        private static void AllianceNotice(string allianceId, NotificationTO note)
        {
            chats.Add(new KeyValuePair<string, NotificationTO>(allianceId, note));
            foreach (var member in Members(allianceId)) member.pending.Add(note);
        }

        private static void AllianceList(object respBody, IEnumerable<AllianceTO> found)
        {
            ((RespLeaderboard)respBody).leaderboard = new LeaderboardDataTO { allianceItems = found.Select((a, i) => new AllianceSearchTO { alliance = a, position = i + 1 }).ToArray() };
        }

        private static void SendChat(Account acc, ReqSendChat c)
        {
            string allianceId = c.scope == ChatTO.Scope.Alliance && acc.player.alliance != null ? acc.player.alliance.id : null;
            var note = new NotificationTO
            {
                id = Guid.NewGuid().ToString(),
                type = NotificationType.Chat,
                timestamp = Now(),
                chat = new ChatTO { scope = c.scope, clide = acc.clide, name = acc.player.profile.name, flag = acc.player.profile.flag, message = c.message, actions = c.actions }
            };
            chats.Add(new KeyValuePair<string, NotificationTO>(allianceId, note));
            // The sender already shows its own message, so only the others are told.
            foreach (var other in accounts)
            {
                if (other != acc && (allianceId == null || (other.player.alliance != null && other.player.alliance.id == allianceId)))
                {
                    other.pending.Add(note);
                }
            }
        }

        /// <summary>How long before a skip's answer the client may have counted its cost.</summary>
        private const long SkipLeewayMs = 5000;

        /// <summary>
        /// What is left of a building's work, as the client's EntityBuilding counts it: the upgrade target's time, the
        /// building's own for a removal or a first build.
        /// </summary>
        private static long WorkLeftMs(LayoutEntity entity)
        {
            var worked = Config.Shared.GetBuildingById(string.IsNullOrEmpty(entity.building.upgradeTargetId) ? entity.entityId : entity.building.upgradeTargetId);
            long secs = worked != null ? worked.upgradeSecs : 0;
            return Math.Max(0, entity.building.upgradeStartTime + secs * 1000 - Now());
        }

        /// <summary>Ends a building's work: a removal takes it away, a build or upgrade leaves it as its target.</summary>
        private static void FinishWork(VillageLayout layout, int buildingId)
        {
            var entity = layout.entities.FirstOrDefault(x => x.id == (uint)buildingId);
            if (entity == null || entity.building == null || entity.building.upgradeStartTime == 0) return;
            if (string.IsNullOrEmpty(entity.building.upgradeTargetId))
            {
                layout.entities = layout.entities.Where(x => x != entity).ToArray();
                return;
            }
            entity.entityId = entity.building.upgradeTargetId;
            entity.building.upgradeTargetId = string.Empty;
            entity.building.upgradeStartTime = 0;
        }

        /// <summary>
        /// Production buildings never harvested start counting now, as the client's ResourceHarvestEntity does when it
        /// loads them without a harvest time.
        /// </summary>
        private static void StartHarvestClocks(VillageLayout layout)
        {
            foreach (var entity in layout.entities)
            {
                var template = Config.Shared.GetBuildingById(entity.entityId);
                if (template == null || template.productionResource == ResourceType.NA) continue;
                entity.building = entity.building ?? new BuildingState(Config.Root);
                if (entity.building.lastHarvestTime <= 0) entity.building.lastHarvestTime = Now();
            }
        }

        /// <summary>What a production building has made by time (Unix ms) since its last harvest, as the client's ResourceHarvestEntity counts it.</summary>
        private static int Produced(BuildingTemplate template, BuildingState state, long time)
        {
            if (state.upgradeStartTime > 0) return 0;
            double amount = Math.Floor(Math.Max(0.0, (time - state.lastHarvestTime) / 1000.0) * template.productionResourcePerSec);
            return (int)(template.productionResourceCap > 0 ? Math.Min(amount, template.productionResourceCap) : Math.Min(amount, int.MaxValue));
        }

        /// <summary>Gold the village's buildings can store, as the client's EntityOwner counts it: those not being built.</summary>
        internal static int GoldStorage(VillageLayout layout)
        {
            return layout.entities.Where(x => x.building == null || x.building.upgradeStartTime == 0 || x.building.upgradeTargetId != x.entityId)
                .Select(x => Config.Shared.GetBuildingById(x.entityId)).Where(t => t != null).Sum(t => t.goldStorage);
        }

        /// <summary>Adds a gain as the client's StoredResources does: gold beyond the storage is lost, unless there was already more.</summary>
        internal static void Gain(PlayerTO player, ResourceType type, int amount)
        {
            var gainer = accounts.Find(a => a.player == player);
            if (gainer != null) EventPoints.Gained(gainer, type, amount, Now());
            int old = Amount(player, type);
            int now = old + amount;
            if (type == ResourceType.Gold)
            {
                int cap = GoldStorage(player.villageLayout);
                if (now > cap && now > old) now = Math.Max(old, cap);
            }
            else if (type == ResourceType.Honour && !player.guardianModeActive && Config.Shared.globals.guardianMode != null
                && Config.Shared.feature != null && ConfigUtils.Resolve(Config.Shared.feature.guardianModeEnabled, false))
            {
                // Outside guardian mode honour goes no higher than the threshold, as the game's UserGuardianMode allows.
                now = Math.Min(now, (int)Config.Shared.globals.guardianMode.guardianModeHonourThreshold);
            }
            AddResource(player, type, now - old);
        }

        /// <summary>Takes the costs from the player, all or, when it cannot pay them, none.</summary>
        internal static bool Pay(PlayerTO player, params Resource[] costs)
        {
            var due = costs.Where(c => c != null && c.amount > 0).ToList();
            if (due.GroupBy(c => c.type).Any(g => Amount(player, g.Key) < g.Sum(c => c.amount))) return false;
            foreach (var cost in due) AddResource(player, cost.type, -cost.amount);
            return true;
        }

        private static LeaderboardDataTO Leaderboard(Account acc, ReqLeaderboard l)
        {
            // Players rank by honour, on a points event's board by their score in it.
            Func<Account, int> score = a => string.IsNullOrEmpty(l.pointsEventId) ? Honour(a.player) : EventPoints.Own(a.clide, l.pointsEventId);
            var ranked = accounts.OrderByDescending(score).ToList();
            // A kingdom's honour is its members' own.
            foreach (var alliance in alliances) alliance.honor = Members(alliance.id).Sum(m => Honour(m.player));
            var items = ranked.Select((a, i) => new PlayerLeaderBoardItemTO { player = a.player, position = i + 1, rewardPosition = i + 1, score = score(a) }).ToArray();
            var allianceItems = alliances.OrderByDescending(a => a.honor).Select((a, i) => new AllianceSearchTO { alliance = a, position = i + 1 }).ToArray();
            int count = l.count > 0 ? l.count : items.Length;
            int offset = Math.Max(0, l.offset);
            var data = new LeaderboardDataTO
            {
                type = l.type,
                items = items.Skip(offset).Take(count).ToArray(),
                allianceItems = allianceItems.Skip(offset).Take(count).ToArray(),
                myItem = items[ranked.IndexOf(acc)],
                myPosition = ranked.IndexOf(acc) + 1
            };
            if (acc.player.alliance != null) data.myAllianceItem = allianceItems.FirstOrDefault(a => a.alliance.id == acc.player.alliance.id);
            return data;
        }

        private static int Honour(PlayerTO player)
        {
            return Amount(player, ResourceType.Honour);
        }

        private static int Amount(PlayerTO player, ResourceType type)
        {
            var r = player.resources.FirstOrDefault(x => x.type == type);
            return r != null ? r.amount : 0;
        }

        private static void AddResource(PlayerTO player, ResourceType type, int amount)
        {
            var r = player.resources.FirstOrDefault(x => x.type == type);
            if (r == null)
            {
                r = new Resource { type = type };
                player.resources = player.resources.Concat(new[] { r }).ToArray();
            }
            r.amount += amount;
        }
    }
}
