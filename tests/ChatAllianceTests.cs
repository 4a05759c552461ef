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
        [Theory]
        [InlineData("me", "hi", false, 1)]
        [InlineData("me", "yesterday", false, 2)]
        [InlineData("troll", "hi", true, 1)]
        [InlineData("friend", "hi", false, 2)]
        public void ASentChatShowsAtOnceAndArrivalsJoinItUnlessEchoedOrMuted(string clide, string message, bool muted, int shown)
        {
            var profile = Fresh.Start();
            profile.Clide = "me";
            var chats = Session.Instance.Chat;
            chats.SetMute(clide, muted);
            var channel = chats.FindScopeChannel(ChatTO.Scope.Alliance, true);

            // The command class is internal to the game; the chat entry calls CreateAndEnqueue.
            typeof(UserProfile).Assembly.GetType("comms.SendChatCommand").GetMethod("CreateAndEnqueue")
                .Invoke(null, new object[] { "hi", channel });
            var sent = Assert.IsType<ChatNotification>(Assert.Single(channel.Messages));
            Assert.Equal("me", sent.Clide);
            Assert.Equal("hi", sent.Message);

            // The server's echo and its chat history both arrive as live notifications.
            var chat = new ChatTO { scope = ChatTO.Scope.Alliance, clide = clide, name = clide, message = message };
            Session.Instance.Notifications.Add(new NotificationTO { id = "c1", type = NotificationType.Chat, timestamp = 1, chat = chat }, NotificationPeriod.Live);

            Assert.Equal(shown, channel.Messages.Count);
            Assert.Same(sent, channel.Messages[0]);
            Assert.Null(chats.FindScopeChannel(ChatTO.Scope.Global));
        }

        [Theory]
        [InlineData("member")]
        [InlineData("king")]
        public void AskingToJoinAnotherAllianceLeavesTheCurrentOneAndItsChatFirst(string role)
        {
            var profile = Fresh.Start(new GameConfig
            {
                allianceRoleConfigs = new[] { new AllianceRole { id = "king" }, new AllianceRole { id = "member" } },
                globals = new Globals { allianceCreatorRole_id = "king", allianceDefaultRole_id = "member" }
            });
            profile.Clide = "me";
            var current = new Alliance("a1");
            current.PopulateFromTO(new AllianceTO { id = "a1", name = "Old" });
            current.Members.Add(profile, Config.Shared.GetAllianceRoleConfigById(role));
            ChatNotification.AddToAllianceChat("welcome", 0, false, null);
            var next = new Alliance("a2");
            next.PopulateFromTO(new AllianceTO { id = "a2", name = "New" });
            next.Info.Type = AllianceMembershipType.Open;

            RequestJoinAllianceCommand.StartCoroutine(next);
            for (int i = 0; i < 20; i++)
            {
                EngineHost.RunFrame();
            }

            // A king alone loads the member list (offline: fails) and leaves with no successor.
            Assert.Null(profile.AllianceMembership);
            Assert.Null(Session.Instance.MyAlliance);
            Assert.Empty(Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance).Messages);
            // Offline the join request gets no answer, so no pending request is recorded.
            Assert.Null(profile.MembershipRequest);
        }
    }
}
