/*
 * Drives the game offline through the StartTests helpers and the Session singleton. One test walks
 * the HUD: it sends global chat, runs a slash command, founds a kingdom from the points-event join
 * flow and posts to that kingdom's channel. A theory calls the game's internal send-chat command
 * by reflection, then feeds one live chat notification to see which arrivals join the sent
 * message. Another theory has a member or king of one alliance ask to join an open one, runs
 * frames, and checks that the old membership and its chat are cleared. The "Engine" collection
 * keeps these tests from running in parallel with other tests in that collection.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Chat sent and received, and switching alliance, as the player does it offline.</summary>
    [Collection("Engine")]
    public class ChatAllianceTests
    {
        /// <summary>
        /// Short forwards to StartTests, so the scene paths below read plainly; each path names
        /// GameObjects from the root down, with "(Clone)" where the object was instantiated.
        /// </summary>
        static GameObject Find(string path) => StartTests.Find(path);

        static void Click(string path) => StartTests.Click(path);

        static string Text(string path) => StartTests.Text(path);

        [Fact]
        public void FromTheHudAPlayerChatsRunsASlashCommandAndFoundsAKingdomWhoseChatItThenUses()
        {
            // The finally block stops the offline game even when an assert fails, so the next
            // engine test starts clean.
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                // Gold is read before founding, so the founding cost can be checked as a
                // difference further down.
                int gold = profile.Resources.Get(ResourceType.Gold);

                // Global chat: typed text goes out as the player's message; a slash input runs its command (any case).
                Click("CanvasHud(Clone)/Buttons/ChatButton");
                Find("SideBar(Clone)/Content/Input").GetComponent<UIInput>().Type("hello");
                Click("SideBar(Clone)/Content/SendButton");
                // The typed text comes back as the first chat row's message.
                Assert.Equal("hello", Text("SideBar(Clone)/Content/ScrollView/Table/ChatMessage(Clone)/Message"));
                Find("SideBar(Clone)/Content/Input").GetComponent<UIInput>().Type("/Help");
                Click("SideBar(Clone)/Content/SendButton");
                // The toast shows that "/Help" ran as a command despite its capital letter.
                Assert.Equal("No!", Text("AlertToast(Clone)/MessageLabel"));
                // Only "hello" is in the global channel; the slash input ran and was not kept as a
                // message.
                Assert.Single(Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Global).Messages);
                Click("SideBar(Clone)/CloseButton");

                // The live kingdom event asks a player without a kingdom to join one; the join dialog founds one by name.
                Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                // A player without a kingdom gets this prompt in place of the event's content.
                Assert.Equal("Join a kingdom to take part in this event.", Text("PointsEventDialog(Clone)/Contents/Detail/Panel/Content"));
                Click("PointsEventDialog(Clone)/Contents/Detail/Panel/JoinKingdomButton");
                // Create opens a name entry dialog; the name submitted there becomes the new
                // kingdom's name.
                Click("JoinAllianceDialog(Clone)/CreateButton");
                Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("Wolves");
                Click("MessageEntryDialog(Clone)/SubmitButton");
                Assert.Equal("Wolves", Session.Instance.MyAlliance.Name);
                // Same, not Equal: the founder's role must be the very role object the config's
                // creator role resolves to.
                Assert.Same(AllianceUtils.GetCreatorRole(), profile.AllianceMembership.Role);
                // Founding took 500 gold, for example 2000 before and 1500 after.
                Assert.Equal(gold - 500, profile.Resources.Get(ResourceType.Gold));

                // The kingdom page sends to the kingdom's channel.
                Click("PointsEventDialog(Clone)/Dialog/CloseButton");
                Click("CanvasHud(Clone)/Buttons/ChatButton");
                // The alliance tab switches the side bar to the kingdom's channel, so the send
                // below goes there and not to global chat.
                Click("SideBar(Clone)/Content/AllianceButton");
                Find("SideBar(Clone)/Content/Input").GetComponent<UIInput>().Type("welcome");
                Click("SideBar(Clone)/Content/SendButton");
                Assert.Equal("welcome", Text("SideBar(Clone)/Content/ScrollView/Table/ChatMessage(Clone)/Message"));
                // The alliance channel holds exactly one message, a ChatNotification with the new
                // text; "hello" stayed in the global channel.
                Assert.Equal("welcome", Assert.IsType<ChatNotification>(Assert.Single(Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance).Messages)).Message);
            }
            finally
            {
                // Stopping here ends the offline session the test started.
                StartTests.Stop();
            }
        }

        /// <summary>
        /// Cases: the player's own echo of "hi" is dropped (1 shown); its own "yesterday" is
        /// history and joins (2); a muted sender's "hi" is dropped (1); a friend's "hi" joins (2).
        /// </summary>
        [Theory]
        [InlineData("me", "hi", false, 1)]
        [InlineData("me", "yesterday", false, 2)]
        [InlineData("troll", "hi", true, 1)]
        [InlineData("friend", "hi", false, 2)]
        public void ASentChatShowsAtOnceAndArrivalsJoinItUnlessEchoedOrMuted(string clide, string message, bool muted, int shown)
        {
            // Fresh.Start gives a new profile; its Clide is set so the sent message carries "me".
            var profile = Fresh.Start();
            profile.Clide = "me";
            var chats = Session.Instance.Chat;
            // Mute is set for the sender under test, or cleared when muted is false.
            chats.SetMute(clide, muted);
            // The alliance channel is asked for with true; the global channel, looked up without
            // it at the end, is null.
            var channel = chats.FindScopeChannel(ChatTO.Scope.Alliance, true);

            // The command class is internal to the game; the chat entry calls CreateAndEnqueue.
            typeof(UserProfile).Assembly.GetType("comms.SendChatCommand").GetMethod("CreateAndEnqueue")
                .Invoke(null, new object[] { "hi", channel });
            // The sent message is in the channel at once, before any server answer.
            var sent = Assert.IsType<ChatNotification>(Assert.Single(channel.Messages));
            Assert.Equal("me", sent.Clide);
            Assert.Equal("hi", sent.Message);

            // The server's echo and its chat history both arrive as live notifications.
            var chat = new ChatTO { scope = ChatTO.Scope.Alliance, clide = clide, name = clide, message = message };
            // The arrival is fed through the notification list as a Live notification, the way
            // server echoes and history come in.
            Session.Instance.Notifications.Add(new NotificationTO { id = "c1", type = NotificationType.Chat, timestamp = 1, chat = chat }, NotificationPeriod.Live);

            // The count shows whether the arrival joined the sent message.
            Assert.Equal(shown, channel.Messages.Count);
            // The message sent first keeps the first place.
            Assert.Same(sent, channel.Messages[0]);
            // Alliance traffic never creates a global channel.
            Assert.Null(chats.FindScopeChannel(ChatTO.Scope.Global));
        }

        [Theory]
        [InlineData("member")]
        [InlineData("king")]
        public void AskingToJoinAnotherAllianceLeavesTheCurrentOneAndItsChatFirst(string role)
        {
            // The config defines two roles: "king" as the creator role and "member" as the default
            // role.
            var profile = Fresh.Start(new GameConfig
            {
                allianceRoleConfigs = new[] { new AllianceRole { id = "king" }, new AllianceRole { id = "member" } },
                globals = new Globals { allianceCreatorRole_id = "king", allianceDefaultRole_id = "member" }
            });
            profile.Clide = "me";
            // The player is put in alliance "a1" with the role under test.
            var current = new Alliance("a1");
            current.PopulateFromTO(new AllianceTO { id = "a1", name = "Old" });
            current.Members.Add(profile, Config.Shared.GetAllianceRoleConfigById(role));
            // One message in the alliance channel, so the final Assert.Empty shows the chat was
            // cleared and not merely empty from the start.
            ChatNotification.AddToAllianceChat("welcome", 0, false, null);
            var next = new Alliance("a2");
            next.PopulateFromTO(new AllianceTO { id = "a2", name = "New" });
            // The target alliance is made open, so the join goes straight to a request with no
            // invitation step.
            next.Info.Type = AllianceMembershipType.Open;

            RequestJoinAllianceCommand.StartCoroutine(next);
            // Twenty frames let the join coroutine advance through leaving and requesting.
            for (int i = 0; i < 20; i++)
            {
                EngineHost.RunFrame();
            }

            // A king alone loads the member list (offline: fails) and leaves with no successor.
            Assert.Null(profile.AllianceMembership);
            // The session's current alliance is gone as well as the profile's membership.
            Assert.Null(Session.Instance.MyAlliance);
            // The alliance channel still exists, but the message added earlier was removed when
            // the player left.
            Assert.Empty(Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance).Messages);
            // Offline the join request gets no answer, so no pending request is recorded.
            Assert.Null(profile.MembershipRequest);
        }
    }
}
