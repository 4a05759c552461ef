/*
 * Drives the alliance (kingdom) features through the game's own screens. The tests click objects
 * by their path under the UI Root, step engine frames, and then check labels, session state and
 * the log lines of a GameServerProcess. Most tests use OnServer, which supplies one server and a
 * temporary data root. They also use Play, which starts the game for one data folder, waits for
 * the home HUD, runs the steps and quits; running Play again with the same folder brings that
 * player back, so several players can take turns in one test. Waits poll GameServerProcess.Frames
 * up to a frame limit instead of sleeping. The Engine collection stops xUnit from running these
 * tests in parallel with others that share the static engine and session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Alliance flows as the player clicks them and as the game runs them from server notifications.</summary>
    [Collection("Engine")]
    public class AllianceTests
    {
        /// <summary>
        /// Uses StartTests' offline start instead of OnServer, so it checks founding and navigation
        /// without a second player.
        /// </summary>
        [Fact]
        public void TheHudsKingdomButtonFoundsAKingdomThenShowsItsMapWithThePlayerOnTheThroneAndItsHomeButtonReturns()
        {
            // The finally stops the engine even when an assert fails, so a failed test does not
            // leave the host running for the next test in the collection.
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;

                Click("CanvasHud(Clone)/Buttons/AllianceButton");
                Click("JoinAllianceDialog(Clone)/CreateButton");
                Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("Wolves");
                Click("MessageEntryDialog(Clone)/SubmitButton");
                // This is asserted without a wait loop, so whatever frames the clicks themselves
                // run must be enough for the founding to land in the session.
                Assert.Equal("Wolves", Session.Instance.MyAlliance.Name);

                // Now in a kingdom, the same button travels to the kingdom's map, its HUD showing the role seats.
                Click("CanvasHud(Clone)/Buttons/AllianceButton");
                // The map loads its members and projects first; the network flushes its queue by the wall clock.
                var until = System.DateTime.Now.AddSeconds(20);
                // The loop waits up to 20 seconds of wall-clock time, not a frame count. If the
                // map never loads, the loop just ends and the IsType assert below reports the view
                // that is actually current.
                while (!(Session.Instance.Scenes.CurrentView is AllianceMap) && System.DateTime.Now < until)
                {
                    EngineHost.RunFrame();
                }
                Assert.IsType<AllianceMap>(Session.Instance.Scenes.CurrentView);
                Assert.Equal(profile.Name, Find("AllianceMapUI(Clone)/Roles/King/Name").GetComponent<UILabel>().text);
                Assert.Equal("King", Find("AllianceMapUI(Clone)/Roles/King/Role").GetComponent<UILabel>().text);
                // Member1 shows Open because the new kingdom holds only its founder, who sits in
                // the King seat.
                Assert.Equal("Open", Find("AllianceMapUI(Clone)/Roles/Member1/Name").GetComponent<UILabel>().text);

                Click("AllianceMapUI(Clone)/HomeButton");
                until = System.DateTime.Now.AddSeconds(20);
                while (!(Session.Instance.Scenes.CurrentView is WorldView) && System.DateTime.Now < until)
                {
                    EngineHost.RunFrame();
                }
                // Back home, the world view's HUD must be the CanvasHud again, not the map's UI.
                Assert.IsType<CanvasHud>(Assert.IsType<WorldView>(Session.Instance.Scenes.CurrentView).HudUi);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        /// <summary>
        /// Find, Click and Text forward to StartTests. Paths are object names as Unity clones them
        /// from prefabs, which is why they carry the (Clone) suffixes.
        /// </summary>
        static GameObject Find(string path) => StartTests.Find(path);

        static void Click(string path) => StartTests.Click(path);

        static string Text(string path) => StartTests.Text(path);

        [Fact]
        public void AKingAskingToJoinAnotherKingdomHandsHisCrownToTheMemberHePicksFromTheMembersDialog()
        {
            OnServer((server, root) =>
            {
                // Three players on one server, one after another: A founds K1, B founds K2, C finds K1 and joins it.
                Play(server, root + "-a", () => Found("K1"));
                // K2 has to exist before C's search for K1 and before A later searches the
                // leaderboard for K2.
                Play(server, root + "-b", () => Found("K2"));
                string successor = null;
                // C's name is kept because C is K1's only member besides A, so C is the successor
                // A should be offered.
                Play(server, root + "-c", () =>
                {
                    successor = JoinFromHud("K1");
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.MyAlliance != null, 20));
                });

                Play(server, root + "-a", () =>
                {
                    // Back in the game, the login has asked for the king's role; the event's kingdom board searches for K2; asking to join it first asks the king for his successor.
                    Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                    Click("PointsEventDialog(Clone)/Tabs/LeaderboardTab");
                    Click("PointsEventDialog(Clone)/Contents/Leaderboard/SearchButton");
                    Join("K2");
                    // Because A is K1's king, asking to join K2 first brings up the Abdicate Crown
                    // prompt instead of joining at once. Its button opens the member list.
                    Assert.True(GameServerProcess.Frames(() => Label("title-headline-2(Clone)/Frame/Title") == "Abdicate Crown", 20));
                    Click("title-headline-2(Clone)/Buttons/Button(Clone)");
                    // The first row of the member list must be C. Tapping it names C as successor,
                    // which lets A's join to K2 go through.
                    Assert.Equal(successor, Text("SingleLeaderboardDialog(Clone)/ScrollView/Table/LeaderboardItem(Clone)/Name"));
                    Click("SingleLeaderboardDialog(Clone)/ScrollView/Table/LeaderboardItem(Clone)");
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.MyAlliance != null && Session.Instance.MyAlliance.Name == "K2", 20));
                });
                // A server line starting with refused means a rejected command, so none may appear
                // across all the sessions so far.
                Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));

                // C, back in the game, is K1's king.
                Play(server, root + "-c", () =>
                {
                    Click("CanvasHud(Clone)/Buttons/AllianceButton");
                    // In C's own later session, the map's King seat shows C, so the handover was
                    // kept by the server.
                    Assert.True(GameServerProcess.Frames(() => Label("AllianceMapUI(Clone)/Roles/King/Name") == successor, 20));
                });
            });
        }

        [Fact]
        public void FoundingAKingdomWithoutEnoughGoldShowsTheGamesFailureMessageAndKeepsTheGold()
        {
            OnServer((server, root) => Play(server, root, () =>
            {
                // Two upgrades leave less gold than a kingdom costs.
                foreach (string building in new[] { "gold-mine", "archer-tower" })
                {
                    // Takes the first entity built from that building's template. Enqueueing its
                    // level-2 upgrade spends gold before the founding attempt.
                    var entity = TileWorld.Primary.Entities.Entities.Find(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == building);
                    comms.StartUpgradeBuildingCommand.CreateAndEnqueue(entity.Building, Config.Shared.GetBuildingById(building + "-2"));
                }
                int gold = Session.Instance.Profile.Resources.Get(ResourceType.Gold);
                // Everything below depends on this: with enough gold the founding would succeed
                // and the failure path would never run.
                Assert.True(gold < Config.Shared.globals.allianceCreateCost.amount);

                // The refusal runs CreateAllianceCommand's failure path: the game restarts and shows its error, not a crash.
                Click("CanvasHud(Clone)/Buttons/AllianceButton");
                Click("JoinAllianceDialog(Clone)/CreateButton");
                Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("Paupers");
                Click("MessageEntryDialog(Clone)/SubmitButton");
                // The dialog's title carries the error number, and the body is the game's generic
                // text. The server's reason appears only in its own log, checked two lines below.
                Assert.True(GameServerProcess.Frames(() => Label("title-headline-2(Clone)/Frame/Title") == "Error " + ErrorNo.Alliance_CreateFailed, 20));
                Assert.Equal("Something went wrong.", Text("title-headline-2(Clone)/Body"));
                Assert.Contains("refused CreateAlliance: cannot pay for an alliance", server.Lines);

                // Its OK goes back to the village, with no kingdom and the gold the server kept.
                Click("title-headline-2(Clone)/Buttons/Button(Clone)");
                // This allows 60 frames instead of the usual 20, because the failure restarts the
                // game and the HUD has to return first.
                Assert.True(GameServerProcess.Frames(() => Session.HasInstance && Session.Instance.Profile != null && WorldView.Current != null
                    && WorldView.Current.HudUi is CanvasHud && !Transition.Transitioning, 60));
                Assert.Null(Session.Instance.MyAlliance);
                // The gold matches the amount read before the attempt, so the refused founding
                // charged nothing on the client either.
                Assert.Equal(gold, Session.Instance.Profile.Resources.Get(ResourceType.Gold));
            }));
        }

        [Fact]
        public void AKingSetsTheKingdomFlagFromItsMapAndAMemberSeesItButMayNotChangeIt()
        {
            OnServer((server, root) =>
            {
                Play(server, root + "-a", () =>
                {
                    Found("K1");
                    OpenFlag();
                    Click("FlagCreatorDialog(Clone)/Colour1Palette/ScrollView/Table/red");
                    Click("FlagCreatorDialog(Clone)/Colour2Palette/ScrollView/Table/blue");
                    Click("FlagCreatorDialog(Clone)/ImagePalette/ScrollView/Table/emblem-wolf");
                    Click("FlagCreatorDialog(Clone)/ConfirmButton");
                    // The background sprite shows the first colour chosen as soon as the dialog
                    // confirms. It is compared with the colour parsed from C03020.
                    Assert.Equal(Red, Find("AllianceMapUI(Clone)/Flag/Background").GetComponent<UISprite>().color);
                    // The server logs each kingdom's flag as one line with two leading spaces.
                    // That exact line must appear within 20 frames.
                    Assert.True(GameServerProcess.Frames(() => Array.IndexOf(server.Lines, "  K1 flag: red, blue, emblem-wolf") >= 0, 20));
                });

                // A member finds the flag on the search row and in the flag creator; his OK sends nothing.
                Play(server, root + "-b", () =>
                {
                    Click("CanvasHud(Clone)/Buttons/AllianceButton");
                    Click("JoinAllianceDialog(Clone)/SearchButton");
                    // The check runs on the search row before the join, so the flag is seen by a
                    // player who is not yet a member.
                    Join("K1", row => Assert.Equal(Red, Find(row + "/Flag/Background").GetComponent<UISprite>().color));
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.MyAlliance != null, 20));
                    OpenFlag();
                    Assert.True(Find("FlagCreatorDialog(Clone)/Colour1Palette/ScrollView/Table/red/Selected").activeInHierarchy);
                    Click("FlagCreatorDialog(Clone)/ImagePalette/ScrollView/Table/emblem-crown");
                    Click("FlagCreatorDialog(Clone)/ConfirmButton");
                    // A condition that is never true just steps three frames, which gives any send
                    // a chance to reach the server before the log is read.
                    GameServerProcess.Frames(() => false, 3);
                    // The member's OK still closes the dialog, even though it sends nothing.
                    Assert.Null(GameObject.Find("UI Root/FlagCreatorDialog(Clone)"));
                    // Exactly one batch in the whole log carries SetAllianceFlag, and it is the
                    // king's from the first session. The member's emblem change added none.
                    Assert.Single(server.Lines, l => l.StartsWith("wolfservice batch") && l.Contains("SetAllianceFlag"));
                });
            });
        }

        static readonly Color Red = CmsConverter.ParseColor("C03020");

        /// <summary>The kingdom's map from the HUD, then its flag button.</summary>
        static void OpenFlag()
        {
            Click("CanvasHud(Clone)/Buttons/AllianceButton");
            // Waits for the flag button's label, since the map builds over several frames after
            // the HUD click.
            Assert.True(GameServerProcess.Frames(() => Label("AllianceMapUI(Clone)/FlagButton") != null, 20));
            Click("AllianceMapUI(Clone)/FlagButton");
        }

        [Fact]
        public void AKingdomsMapShowsItsProjectsWithTheLevelAndPerkItsDonationsReached()
        {
            OnServer((server, root) =>
            {
                Play(server, root + "-a", () =>
                {
                    Found("K1");
                    // No screen donates: the kingdom hall's first level is paid through the command layer's public call.
                    Contribute("hall-1", 200);
                    // The log line reads 200/200 once the hall's first level is fully paid.
                    Assert.True(GameServerProcess.Frames(() => Array.Exists(server.Lines, l => l.EndsWith("K1 project hall-1: 200/200")), 20));
                });
                Play(server, root + "-a", () =>
                {
                    Click("CanvasHud(Clone)/Buttons/AllianceButton");
                    // Both overlays must exist before they are read. Overlay gives null until the
                    // map has built the node's overlay.
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.Scenes.CurrentView is AllianceMap && Overlay("Portal") != null && Overlay("Hall") != null, 20));
                    // The hall's perk raised the member cap; the portal offers its donations.
                    Assert.Equal("1/55 MEMBERS", Overlay("Hall").transform.Find("Subtitle").GetComponent<UILabel>().text);
                    Assert.Equal("Donation Portal", Overlay("Portal").transform.Find("Name").GetComponent<UILabel>().text);
                    Assert.Equal("IMPROVE DONATIONS", Overlay("Portal").transform.Find("Subtitle").GetComponent<UILabel>().text);
                    // A tap on the hall's overlay opens its menu: the level it builds now.
                    UICamera.Click(Overlay("Hall").gameObject);
                    // Five frames let the context menu open before its rows are read.
                    EngineHost.Run(5);
                    Assert.Equal("Kingdom Hall", Text("AllianceMapOverlay/AllianceProjectContextMenu(Clone)/hall-2/Name"));
                    // The menu's row is hall-2, the level after the paid hall-1.
                    Assert.Equal("Level 2", Text("AllianceMapOverlay/AllianceProjectContextMenu(Clone)/hall-2/Level"));
                });
                Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));
            });
        }

        [Fact]
        public void AClosedKingdomsKingApprovesAJoinRequestFromChatAndTheMembersSeeTroopRequestsThere()
        {
            OnServer((server, root) =>
            {
                // No screen closes a kingdom or builds its portal: both go out through the command layer's public calls.
                Play(server, root + "-a", () =>
                {
                    Found("K1");
                    // The kingdom type is changed on the session's alliance info first, because
                    // the settings command takes no arguments and sends what the session holds.
                    Session.Instance.MyAlliance.Info.Type = AllianceMembershipType.RequestToJoin;
                    comms.UpdateAllianceSettingsCommand.CreateAndEnqueue();
                    Contribute("portal-1", 100);
                    Assert.True(GameServerProcess.Frames(() => Array.Exists(server.Lines, l => l.EndsWith("K1 project portal-1: 100/100")), 20));
                });
                string joiner = null;
                Play(server, root + "-b", () =>
                {
                    // K1 now takes requests, so tapping its row brings up a message entry for the
                    // request note instead of joining.
                    joiner = JoinFromHud("K1");
                    Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("let me in");
                    Click("MessageEntryDialog(Clone)/SubmitButton");
                    // The pending request stays on the profile until an approval claims it.
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.Profile.MembershipRequest != null, 20));
                });
                Play(server, root + "-a", () =>
                {
                    Chat();
                    Assert.True(GameServerProcess.Frames(() => Label("SideBar(Clone)/Content/ScrollView/Table/ChatAllianceRequestItem(Clone)/Name") == joiner, 20));
                    Click("SideBar(Clone)/Content/ScrollView/Table/ChatAllianceRequestItem(Clone)/ApproveButton");
                    // The confirm dialog's buttons are told apart by their label text, and the one
                    // reading Approve is tapped.
                    UICamera.Click(Array.Find(Find("title-headline-1(Clone)/Buttons").GetComponentsInChildren<UILabel>(), l => l.text == "Approve").gameObject);
                    Assert.True(GameServerProcess.Frames(() => Array.Exists(server.Lines, l => l.StartsWith("wolfservice batch") && l.Contains("ApproveMembership")), 20));
                });
                Play(server, root + "-b", () =>
                {
                    // The approval claims the place; the new member shows on the kingdom map and asks for troops.
                    Assert.True(GameServerProcess.Frames(() => Session.Instance.MyAlliance != null && Session.Instance.MyAlliance.Name == "K1", 20));
                    Click("CanvasHud(Clone)/Buttons/AllianceButton");
                    Assert.True(GameServerProcess.Frames(() => Label("AllianceMapUI(Clone)/Roles/Member1/Name") == joiner && !Transition.Transitioning, 20));
                    // The troop request goes out through the command's own prompt, since no HUD
                    // button is used here.
                    comms.RequestTroopDonationCommand.ShowPromptAndSend();
                    EngineHost.Run(5);
                    Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("archers please");
                    Click("MessageEntryDialog(Clone)/SubmitButton");
                    Assert.True(GameServerProcess.Frames(() => Array.Exists(server.Lines, l => l.StartsWith("wolfservice batch") && l.Contains("RequestTroopDonation")), 20));
                });
                Play(server, root + "-a", () =>
                {
                    Chat();
                    string item = "SideBar(Clone)/Content/ScrollView/Table/ChatAlliTroopRequestItem(Clone)/";
                    Assert.True(GameServerProcess.Frames(() => Label(item + "Name") == joiner, 20));
                    // Trim allows for whitespace the chat item puts around the comment.
                    Assert.Equal("archers please", Text(item + "Comment").Trim());
                    // Count is the number of troops donated so far. It reads 0 before the donation
                    // and 1 right after the coroutine starts, with no server round trip in
                    // between.
                    Assert.Equal("0", Text(item + "Count"));
                    var request = Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance).Messages.Find(m => m is AllianceTroopDonationRequestNotification);
                    // Donates the first troop of the first portal in the config straight through
                    // the command's coroutine entry.
                    comms.DonationTroopCommand.StartCoroutine((AllianceTroopDonationRequestNotification)request, Config.Shared.alliancePortals[0].troops[0]);
                    Assert.Equal("1", Text(item + "Count"));
                    // The server logs the donation against the requester's id taken from the
                    // notification.
                    Assert.True(GameServerProcess.Frames(() => Array.Exists(server.Lines, l => l.EndsWith("donates archer to " + ((AllianceTroopDonationRequestNotification)request).RequesterClide)), 20));
                });
                Play(server, root + "-b", () =>
                {
                    // On a later start a member may not answer the join request either; the refusal names the member's role.
                    Chat();
                    Assert.True(GameServerProcess.Frames(() => Label("SideBar(Clone)/Content/ScrollView/Table/ChatAllianceRequestItem(Clone)/Name") == joiner, 20));
                    Click("SideBar(Clone)/Content/ScrollView/Table/ChatAllianceRequestItem(Clone)/ApproveButton");
                    // Because B is only a member, the approve tap brings up this refusal instead
                    // of the confirm dialog.
                    Assert.Equal("Members can not respond to join requests.", Text("title-headline-2(Clone)/Body"));
                });
                Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));
            });
        }

        /// <summary>Opens the chat at the kingdom's page.</summary>
        static void Chat()
        {
            Click("CanvasHud(Clone)/Buttons/ChatButton");
            Click("SideBar(Clone)/Content/AllianceButton");
        }

        /// <summary>The kingdom map's overlay of the project node of that name.</summary>
        static AllianceMapNodeOverlayUI Overlay(string node) =>
            Array.Find(UnityEngine.Object.FindObjectsOfType<AllianceMapNodeOverlayUI>(), o => o.NodeView != null && o.NodeView.name == node);

        /// <summary>A donation to the alliance project through the command layer's internal command.</summary>
        static void Contribute(string project, int gold) =>
            typeof(UserProfile).Assembly.GetType("comms.ContributeToAllianceProjectCommand").GetMethod("Request")
                .Invoke(null, new object[] { Config.Shared.GetAllianceProjectById(project), ResourceType.Gold, gold, 0L, null, null, null });

        /// <summary>Players on one server stand-in, each with a data folder under root, reading the baked config.</summary>
        static void OnServer(Action<GameServerProcess, string> play)
        {
            // A GUID name keeps runs apart. Each player's folder is root plus a suffix, which the
            // cleanup below finds by prefix.
            string root = Path.Combine(Path.GetTempPath(), "kingdom-" + Guid.NewGuid().ToString("N"));
            EngineHost.ResourcesPath = StartTests.FindResources();
            // The local environment's port is saved here and restored in finally, so a port set
            // while the server ran does not carry over into later tests.
            int localPort = AppConfig.envConfigs["local"].networkConfig.port;
            try
            {
                // The using disposes the server before the finally runs, even when play throws.
                using (var server = new GameServerProcess())
                {
                    play(server, root);
                }
            }
            finally
            {
                EngineHost.ResourcesPath = null;
                EngineHost.Reset();
                AppConfig.envConfigs["local"].networkConfig.port = localPort;
                // Deletes every temporary folder whose name starts with the root's name, such as
                // root-a and root-b.
                foreach (string folder in Directory.GetDirectories(Path.GetTempPath(), Path.GetFileName(root) + "*"))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>A session of the player of the data folder, online from the home village's HUD until the game quits.</summary>
        static void Play(GameServerProcess server, string dataPath, Action play)
        {
            server.StartGame(dataPath);
            // Allows 60 frames for login and the HUD's transition before the steps run.
            Assert.True(GameServerProcess.Frames(() => WorldView.Current != null && WorldView.Current.HudUi is CanvasHud && !Transition.Transitioning, 60));
            play();
            // Quitting ends this session, so the next Play can start another player, or the same
            // one again, on the same server.
            EngineHost.SendApplicationQuit();
        }

        static void Found(string name)
        {
            Click("CanvasHud(Clone)/Buttons/AllianceButton");
            Click("JoinAllianceDialog(Clone)/CreateButton");
            Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type(name);
            Click("MessageEntryDialog(Clone)/SubmitButton");
            // Founding counts as done once the session has an alliance, within 20 frames.
            Assert.True(GameServerProcess.Frames(() => Session.Instance.MyAlliance != null, 20));
        }

        /// <summary>Asks to join the kingdom from the HUD's kingdom button and its search; gives the player's name.</summary>
        static string JoinFromHud(string name)
        {
            Click("CanvasHud(Clone)/Buttons/AllianceButton");
            Click("JoinAllianceDialog(Clone)/SearchButton");
            Join(name);
            // Read after the join, this is the player's own name. Callers use it as the expected
            // successor or requester.
            return Session.Instance.Profile.Name;
        }

        /// <summary>Searches the open search dialog for the kingdom and taps its row, after checking the row when asked.</summary>
        static void Join(string name, Action<string> check = null)
        {
            const string row = "SearchAllianceDialog(Clone)/Search/ScrollView/Table/LeaderboardItem(Clone)";
            Find("SearchAllianceDialog(Clone)/Search/Input").GetComponent<UIInput>().Type(name);
            Click("SearchAllianceDialog(Clone)/Search/SearchButton");
            // Waits until the first result row shows exactly the kingdom's name, so an empty or
            // stale list is not tapped.
            Assert.True(GameServerProcess.Frames(() => Label(row + "/Name") == name, 20));
            // The check gets the row's path, so it can read parts of the row before the tap acts
            // on it.
            check?.Invoke(row);
            Click(row);
        }

        /// <summary>The label's text, or null while the object is not shown.</summary>
        static string Label(string path)
        {
            // GameObject.Find returns only active objects, so a label that is hidden also gives
            // null.
            var go = GameObject.Find("UI Root/" + path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        [Fact]
        public void OnlyTheUsersOwnApprovedRequestClaimsTheAlliance()
        {
            // Fresh.Start gives a session without the UI flows. With MockedComms off, commands go
            // into the network queue, which AddLogFields shows as networkQueueCommands.
            var profile = Fresh.Start();
            DeviceSettings.MockedComms = false;
            profile.Clide = "me";
            profile.MembershipRequest = new AllianceMembershipRequestTO { allianceId = "a1", clide = "me" };

            // An approval carrying another player's clide must not queue a claim.
            Approve("someone-else");
            var fields = new Dictionary<string, string>();
            Session.Instance.Network.AddLogFields(fields);
            // With nothing queued, the field is not added at all.
            Assert.False(fields.ContainsKey("networkQueueCommands"));

            Approve("me");
            Session.Instance.Network.AddLogFields(fields);
            // After the player's own approval, the queued commands read exactly ClaimMembership
            // and the pending request is cleared from the profile.
            Assert.Equal("ClaimMembership", fields["networkQueueCommands"]);
            Assert.Null(profile.MembershipRequest);
        }

        static void Approve(string clide)
        {
            // Only the clide changes between calls. It serves as both the notification's id and
            // the request's clide, which is compared with the profile's.
            var to = new NotificationTO
            {
                id = clide, type = NotificationType.AllianceMembership, timestamp = 1,
                membership = new AllianceMembershipRequestTO { allianceId = "a1", clide = clide, status = AllianceMembershipRequestTO.AllianceMembershipStatus.Approved }
            };
            Session.Instance.Notifications.Add(to, NotificationPeriod.Live);
        }
    }
}
