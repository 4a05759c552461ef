using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The server stand-in holding a game config update (version 2), which the game loads through its own update path:
    /// guardian thresholds that a new player's seeded honour reaches and skip prices that its seeded premium pays.
    /// </summary>
    public sealed class ConfigUpdateServer : IDisposable
    {
        readonly string cms = Path.Combine(Path.GetTempPath(), "cms-" + Guid.NewGuid().ToString("N"));
        public readonly GameServerProcess Server;

        public ConfigUpdateServer()
        {
            Directory.CreateDirectory(cms);
            var game = JObject.Parse(File.ReadAllText(Path.Combine(StartTests.FindResources(), "gameconfig.json")));
            game["version"] = "2";
            game["globals"]["guardianMode"] = new JObject { ["guardianModeHonourThreshold"] = 100, ["guardianModeDropOutHonourThreshold"] = 50 };
            game["globals"]["timeSkipMin"] = 1;
            game["globals"]["timeSkipHour"] = 2;
            game["globals"]["timeSkipDay"] = 10;
            game["globals"]["timeSkipWeek"] = 20;
            File.WriteAllText(Path.Combine(cms, "gameconfig.json"), game.ToString());
            Server = new GameServerProcess("--cms \"" + cms + "\"");
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(cms, true);
        }
    }

    /// <summary>Commands no screen sends, called on the game's command layer online: they go out through the queue and the server stand-in keeps what they change.</summary>
    [Collection("Engine")]
    public class CommandLayerTests : OnlineGameTests, IClassFixture<ConfigUpdateServer>
    {
        public CommandLayerTests(ConfigUpdateServer updated) : base(updated.Server)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            Config.GameHandle.Set(Config.SharedBaked);
        }

        /// <summary>Starts the game online; a data folder of its own is another player.</summary>
        void Boot(string data = null)
        {
            server.StartGame(data ?? dataPath);
            Assert.True(Frames(() => TileWorld.Primary != null && WorldView.Current != null && WorldView.Current.HudUi != null
                && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
            Assert.Null(App.Instance.Errors.Incident);
        }

        /// <summary>Waits until the server has answered a batch holding the types and the queue is empty again.</summary>
        bool Answered(params string[] types)
        {
            return Frames(() =>
            {
                var fields = new System.Collections.Generic.Dictionary<string, string>();
                Session.Instance.Network.AddLogFields(fields);
                return !fields.ContainsKey("networkQueueLength") && Session.Instance.Network.Status == WolfNetwork.WolfNetworkStatus.Queueing
                    && types.All(t => server.Lines.Any(l => l.StartsWith("wolfservice batch") && l.Contains(t)));
            }, 20);
        }

        /// <summary>A static call on one of the command layer's internal command classes.</summary>
        static object Call(string command, string method, params object[] args)
        {
            return typeof(WolfNetwork).Assembly.GetType("comms." + command).GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void PublicCallsGoOutThroughTheQueueAndTheServerKeepsWhatTheyChange()
        {
            Boot();
            int before = server.Lines.Length;
            var profile = Session.Instance.Profile;
            var archer = Config.Shared.GetTroopById("archer");
            var archer2 = Config.Shared.GetTroopById("archer-2");
            var quest = Config.Shared.GetQuestById("first-quest");
            var tower = TileWorld.Primary.Entities.Entities.Single(e => !e.IsRemoved && e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "archer-tower");
            var mithril = Config.Shared.GetMithrilUpgradeDataById("tower-mithril");
            Assert.Equal(1, profile.Troops.GetOwnedTroopLevel(archer.upgradePath));
            int gold = profile.Resources.Get(ResourceType.Gold);
            int stones = profile.Resources.Get(ResourceType.Stones);
            int premium = profile.Resources.Get(ResourceType.Premium);

            StartUpgradeTroopCommand.CreateAndEnqueue(archer2);
            Call("FreeTopupCommand", "CreateAndEnqueue");
            CompleteQuestCommand.CreateAndEnqueue(quest);
            Call("SetBuildingMithrilCommand", "SetMithrilUpgrade", tower.Building, mithril, 1, null);
            Call("UpdateDisabledNotificationsCommand", "CreateAndEnqueue", new[] { NotificationPref.NotificationPrefUnknown });
            ClaimLoginRewardCommand.Send(ServerTime.Instance.GetCurrentTimeLong());
            Assert.True(Answered("UpgradeTroop", "FreeTopup", "CompleteQuest", "SetBuildingMithril", "UpdateDisabledNotifications", "ClaimLoginReward"));
            Assert.Same(archer2, profile.Troops.FindUpgradingTroop());
            Assert.Equal(mithril, tower.Mithril.Data);

            // The troop's upgrade skipped for premium, the mithril cleared, a promo code the server does not hold.
            PayToSkipUpgradeTroopCommand.StartSequence(archer2);
            Call("ClearBuildingMithrilCommand", "ClearMithrilUpgrade", tower.Building);
            RespRedeemPromoCode.RedeemPromoCodeResult? promo = null;
            Call("RedeemPromoCode", "Send", "SPRING", (Action<RespRedeemPromoCode.RedeemPromoCodeResult?>)(r => promo = r));
            Assert.True(Answered("PayToSkipTroop", "ClearBuildingMithril", "RedeemPromoCode") && Frames(() => promo != null, 10));
            Assert.Equal(RespRedeemPromoCode.RedeemPromoCodeResult.Invalid, promo);
            Assert.DoesNotContain(server.Lines.Skip(before), l => l.StartsWith("refused"));
            Assert.Contains(server.Lines, l => l.Contains("disabled notifications: NotificationPrefUnknown"));
            Assert.Null(tower.Mithril.Data);
            int shownGold = profile.Resources.Get(ResourceType.Gold);
            int shownPremium = profile.Resources.Get(ResourceType.Premium);
            Assert.Equal(gold - archer2.cost.amount - mithril.levels[0].costs[0].amount + 100, shownGold);
            Assert.True(shownPremium < premium);
            EngineHost.SendApplicationQuit();

            // After a restart the Sync gives what each changed: the troop's new level, the stones, the quest, gold and premium.
            Boot();
            profile = Session.Instance.Profile;
            Assert.Equal(2, profile.Troops.GetOwnedTroopLevel(archer.upgradePath));
            Assert.Null(profile.Troops.FindUpgradingTroop());
            Assert.Equal(stones + (int)Config.Shared.globals.stonesCap, profile.Resources.Get(ResourceType.Stones));
            Assert.True(profile.Quests.IsCompleted(quest.id));
            // The server credited the login reward's first day (100 gold), which the client learns from the Sync.
            Assert.Equal(shownGold + 100, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(shownPremium, profile.Resources.Get(ResourceType.Premium));
            var towerAgain = TileWorld.Primary.Entities.Entities.Single(e => e.Id == tower.Id);
            Assert.Null(towerAgain.Mithril.Data);

            // A second login reward the same day is refused; the claim's callback runs, and nothing breaks.
            bool answered = false;
            ClaimLoginRewardCommand.Send(ServerTime.Instance.GetCurrentTimeLong(), () => answered = true);
            Assert.True(Frames(() => answered, 20));
            Assert.Contains(server.Lines, l => l.StartsWith("refused ClaimLoginReward"));
            Assert.Null(App.Instance.Errors.Incident);
            EngineHost.SendApplicationQuit();
        }

        /// <summary>The static method of one of the command layer's internal command classes taking that many arguments.</summary>
        static object CallN(string command, string method, params object[] args)
        {
            return typeof(WolfNetwork).Assembly.GetType("comms." + command).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
        }

        [Fact]
        public void AllianceCallsGoOutThroughTheQueueAndTheServerKeepsWhatTheyChange()
        {
            Boot();
            int before = server.Lines.Length;
            var profile = Session.Instance.Profile;
            CreateAllianceCommand.StartCoroutine("Wolves");
            Assert.True(Answered("CreateAlliance") && Frames(() => Session.Instance.MyAlliance != null, 10));
            var alliance = Session.Instance.MyAlliance;
            var wall = Config.Shared.GetAllianceProjectById("wall");
            var league = Config.Shared.GetContestById("kl-war");
            var relic = Config.Shared.GetRelicById("sun-relic-1");
            int gold = profile.Resources.Get(ResourceType.Gold);
            int premium = profile.Resources.Get(ResourceType.Premium);

            // The settings as edited, the role synced, a donation to the wall, the relic's donations started, a kingdom league.
            alliance.Info.MotD = "Hold the wall";
            UpdateAllianceSettingsCommand.CreateAndEnqueue();
            SyncMembershipRoleCommand.CreateAndEnqueue();
            CallN("ContributeToAllianceProjectCommand", "Request", wall, ResourceType.Gold, 50, 0L, null, null, null);
            object relicResult = null;
            var started = typeof(WolfNetwork).Assembly.GetType("comms.ReqStartRelicDonationsCommand").GetNestedType("eStartRelicDonationsResult");
            var onStarted = typeof(CommandLayerTests).GetMethod(nameof(Keep), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(started)
                .Invoke(null, new object[] { (Action<object>)(r => relicResult = r) });
            CallN("ReqStartRelicDonationsCommand", "StartRelicDonations", relic, onStarted);
            StartKingdomLeagueCommand.StartCoroutine(league);
            Assert.True(Answered("UpdateAllianceSettings", "SyncAllianceMembership", "ContributeToAllianceProject", "StartRelicDonations", "StartKingdomLeague")
                && Frames(() => relicResult != null && Session.Instance.Contests.Get(ContestType.War) != null, 10));
            Assert.Equal("OK", relicResult.ToString());
            Assert.Same(AllianceUtils.GetCreatorRole(), profile.AllianceMembership.Role);
            Assert.Equal(gold - 50 - 100, profile.Resources.Get(ResourceType.Gold));

            // The projects as the server keeps them: the wall's donation waits for its cooldown, which premium skips.
            CallN("GetAllianceProjectsCommand", "Request", alliance, null, null);
            Assert.True(Frames(() => alliance.Projects.States.Any(st => st.Template == wall), 20));
            Assert.True(alliance.Projects.States.Single(st => st.Template == wall).Donations.Single().cooldownTimestamp > 0);
            Assert.Contains(alliance.Projects.States, st => st.To.relicId == relic.id && st.InProgress);
            CallN("PayToSkipAllianceProjectCooldownCommand", "CreateAndEnqueue", wall, new Resource { type = ResourceType.Premium, amount = 2 }, null);
            RelicWarStateTO war = null;
            CallN("GetRelicWarStateCommand", "GetRelicWarState", relic.id, (Action<RelicWarStateTO>)(r => war = r));
            RelicWarStateTO[] wars = null;
            CallN("GetAllRelicWarsStateCommand", "GetAllRelicWarsState", (Action<RelicWarStateTO[]>)(r => wars = r));
            Enqueue(new GetWarProgressCommand());
            // The stage is not over, so a nudge leaves it; premium ends the league.
            var stage = Session.Instance.Contests.Get(ContestType.War);
            CallN("NudgeContestCommand", "CreateAndEnqueue", stage.Id, league, league.stages[0]);
            Assert.True(Answered("PayToSkipProjectDonation", "GetRelicWarState", "GetAllRelicWarsState", "GetWarProgress", "NudgeContest") && Frames(() => war != null && wars != null, 10));
            Assert.Equal(relic.id, war.relicId);
            Assert.Equal(new[] { relic.id }, wars.Select(w => w.relicId));
            Assert.Equal(0, alliance.Projects.States.Single(st => st.Template == wall).Donations.Single().cooldownTimestamp);
            PayToSkipContestCommand.TryAndEnqueue(league);
            Assert.True(Answered("PayToSkipContest"));
            Assert.Null(Session.Instance.Contests.Get(ContestType.War));
            Assert.DoesNotContain(server.Lines.Skip(before), l => l.StartsWith("refused"));
            int shownPremium = profile.Resources.Get(ResourceType.Premium);
            Assert.True(shownPremium < premium - 2);
            EngineHost.SendApplicationQuit();

            // After a restart the Sync gives the settings and what was paid; the war is over, so its progress is refused.
            Boot();
            Assert.Equal("Hold the wall", Session.Instance.MyAlliance.Info.MotD);
            Assert.Equal(gold - 150, Session.Instance.Profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(shownPremium, Session.Instance.Profile.Resources.Get(ResourceType.Premium));
            Enqueue(new GetWarProgressCommand());
            Assert.True(Frames(() => server.Lines.Any(l => l.StartsWith("refused GetWarProgress")), 20));
            EngineHost.SendApplicationQuit();
        }

        /// <summary>Waits until the alliance's members are loaded as the server lists them.</summary>
        AllianceMembers Members()
        {
            bool loaded = false;
            Session.Instance.MyAlliance.Members.Load(() => loaded = true, null, -1);
            Assert.True(Frames(() => loaded, 20));
            return Session.Instance.MyAlliance.Members;
        }

        [Fact]
        public void RoleKickAndChallengeCallsChangeWhatEachPlayerFindsOnItsNextBoot()
        {
            string founder = Path.Combine(dataPath, "founder"), joiner = Path.Combine(dataPath, "joiner");
            Boot(founder);
            int before = server.Lines.Length;
            CreateAllianceCommand.StartCoroutine("Ravens");
            Assert.True(Answered("CreateAlliance") && Frames(() => Session.Instance.MyAlliance != null, 10));
            string ravens = Session.Instance.MyAlliance.Id;
            string founderClide = Session.Instance.Profile.Clide;
            EngineHost.SendApplicationQuit();

            // A second player finds the open alliance by name and joins it.
            Boot(joiner);
            WolfServiceResp found = null;
            SearchAllianceCommand.Request("Ravens", r => found = r, null);
            Assert.True(Frames(() => found != null, 20));
            RequestJoinAllianceCommand.StartCoroutine(Session.Instance.Alliances.PopulateFromTO(found.leaderboard.leaderboard.allianceItems.Single().alliance, true));
            Assert.True(Answered("RequestMembership", "ClaimMembership") && Frames(() => Session.Instance.MyAlliance != null, 10));
            Assert.Equal(ravens, Session.Instance.MyAlliance.Id);
            string joinerClide = Session.Instance.Profile.Clide;
            EngineHost.SendApplicationQuit();

            // The founder hands the crown to the joiner and becomes a member (the roles read from the config each boot sets).
            Boot(founder);
            ChangeAllianceRoleCommand.StartCoroutine(Members().Find(joinerClide), AllianceUtils.GetCreatorRole());
            Assert.True(Answered("ChangeRole") && Frames(() => !Transition.Transitioning, 10));
            Assert.Same(AllianceUtils.GetDefaultRole(), Session.Instance.Profile.AllianceMembership.Role);
            EngineHost.SendApplicationQuit();

            // After a restart the member list gives the joiner as king, who kicks the founder.
            Boot(joiner);
            var members = Members();
            Assert.Same(AllianceUtils.GetCreatorRole(), members.Find(joinerClide).Role);
            Assert.Same(AllianceUtils.GetDefaultRole(), members.Find(founderClide).Role);
            KickAllianceMemberCommand.CreateAndEnqueue(members.Find(founderClide));
            Assert.True(Answered("KickMember"));
            EngineHost.SendApplicationQuit();

            // The kicked founder boots without an alliance, founds another and challenges the first; a second challenge finds it in a contest.
            Boot(founder);
            Assert.Null(Session.Instance.MyAlliance);
            CreateAllianceCommand.StartCoroutine("Crows");
            Assert.True(Frames(() => Session.Instance.MyAlliance != null, 20));
            var league = Config.Shared.GetContestById("kl-war");
            ChallengeToContestCommand.StartCoroutine(ravens, league);
            Assert.True(Answered("ChallengeToContest") && Frames(() => server.Lines.Any(l => l.Contains("Crows challenges Ravens to kl-war")), 10));
            ChallengeToContestCommand.StartCoroutine(ravens, league);
            Assert.True(Frames(() => RootUI.Instance.GetCurrentDialog() is BasicDialog d
                && d.Data.Body == Lang.Tran("challenge-alliance-already-in-contest", "Alliance is already in a contest"), 20));
            Assert.DoesNotContain(server.Lines.Skip(before), l => l.StartsWith("refused"));
            EngineHost.SendApplicationQuit();

            // Both alliances are in the contest on their members' next boot; the founder joins guardian mode.
            Boot(founder);
            var contest = Session.Instance.Contests.Get(ContestType.War);
            Assert.Same(Config.Shared.GetContestById("kl-war"), contest.ContestTemplate);
            StartGuardianModeCommand.StartCoroutine();
            Assert.True(Answered("StartGuardianMode") && Frames(() => Session.Instance.Profile.GuardianMode.IsEnrolled, 10));
            EngineHost.SendApplicationQuit();

            // The joiner attacks the other alliance's war node, a battle against the founder's village; in guardian mode it is handed the founder.
            Boot(joiner);
            Assert.Equal(contest.Id, Session.Instance.Contests.Get(ContestType.War).Id);
            Call("AttackWarNodeCommand", "StartCoroutine", new WarNodeTO { nodeId = founderClide }, ContestType.War);
            Assert.True(Answered("AttackContestNode") && Frames(() => TileWorld.Primary != null && TileWorld.Primary.Setup is PVPWorldSetup, 20));
            var war = (PVPWorldSetup)TileWorld.Primary.Setup;
            Assert.Equal(BattleType.BTWar, war.battleType);
            Assert.Equal(founderClide, war.Defender.Clide);
            StartGuardianModeCommand.StartCoroutine();
            Enqueue(new FindGuardianPlayersToAttackCommand());
            Assert.True(Answered("StartGuardianMode", "FindGuardianModePlayersToAttack"));
            Assert.Contains(server.Lines, l => l.Contains("BTGuardian") && l.Contains(joinerClide + " attacks " + founderClide));
            Assert.DoesNotContain(server.Lines.Skip(before), l => l.StartsWith("refused"));
            EngineHost.SendApplicationQuit();
        }

        [Fact]
        public void SettingsSentThroughTheQueueAreKeptByTheServerAndComeBackWithTheNextSync()
        {
            Boot();
            int before = server.Lines.Length;
            var profile = Session.Instance.Profile;
            Assert.Equal(0, profile.RoosterData.GetValue(RoosterType.InventoryViewTime));
            Assert.False(profile.Info.HasSwitch("rated"));

            // The inventory opened from the HUD records when it was viewed; a config action sets a switch; the rating and push prompts are answered.
            UICamera.Click(GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/InventoryButton"));
            EngineHost.Run(5);
            Assert.IsType<InventoryDialog>(RootUI.Instance.GetCurrentDialog());
            int viewed = profile.RoosterData.GetValue(RoosterType.InventoryViewTime);
            Assert.True(viewed > 0);
            Session.Instance.Actions.Run(new BaseAction[] { new SetSwitchAction { key_id = "rated" } });
            profile.DismissRateGame();
            profile.ConfirmPushNotification();
            long dismissed = profile.profileExtraTo.rateGameDismissedTime, confirmed = profile.profileExtraTo.pushNotificationConfirmedTime;
            Assert.True(Answered("UpdateRoosters", "UpdateSwitches", "UpdateRateGame", "UpdatePushNotificationTimes"));
            Assert.DoesNotContain(server.Lines.Skip(before), l => l.StartsWith("refused"));
            EngineHost.SendApplicationQuit();

            // After a restart the Sync gives back what the server kept.
            Boot();
            profile = Session.Instance.Profile;
            Assert.Equal(viewed, profile.RoosterData.GetValue(RoosterType.InventoryViewTime));
            Assert.True(profile.Info.HasSwitch("rated"));
            Assert.Equal(dismissed, profile.profileExtraTo.rateGameDismissedTime);
            Assert.Equal(confirmed, profile.profileExtraTo.pushNotificationConfirmedTime);
            EngineHost.SendApplicationQuit();
        }

        /// <summary>Queues a command that has no static form, as the game's own commands queue themselves.</summary>
        static void Enqueue(WolfServiceCommand command)
        {
            typeof(WolfNetwork).GetMethod("Enqueue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Session.Instance.Network, new object[] { command });
        }

        /// <summary>A callback of the command's own result type handing the result on.</summary>
        static Action<T> Keep<T>(Action<object> keep)
        {
            return r => keep(r);
        }
    }
}
