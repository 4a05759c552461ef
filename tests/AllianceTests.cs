using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Alliance flows as the player clicks them and as the game runs them from server notifications.</summary>
    [Collection("Engine")]
    public class AllianceTests
    {
        [Fact]
        public void TheHudsKingdomButtonFoundsAKingdomThenShowsItsMapWithThePlayerOnTheThroneAndItsHomeButtonReturns()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;

                Click("CanvasHud(Clone)/Buttons/AllianceButton");
                Click("JoinAllianceDialog(Clone)/CreateButton");
                Find("MessageEntryDialog(Clone)/Input").GetComponent<UIInput>().Type("Wolves");
                Click("MessageEntryDialog(Clone)/SubmitButton");
                Assert.Equal("Wolves", Session.Instance.MyAlliance.Name);

                // Now in a kingdom, the same button travels to the kingdom's map, its HUD showing the role seats.
                Click("CanvasHud(Clone)/Buttons/AllianceButton");
                // The map loads its members and projects first; the network flushes its queue by the wall clock.
                var until = System.DateTime.Now.AddSeconds(20);
                while (!(Session.Instance.Scenes.CurrentView is AllianceMap) && System.DateTime.Now < until)
                {
                    EngineHost.RunFrame();
                }
                Assert.IsType<AllianceMap>(Session.Instance.Scenes.CurrentView);
                Assert.Equal(profile.Name, Find("AllianceMapUI(Clone)/Roles/King/Name").GetComponent<UILabel>().text);
                Assert.Equal("King", Find("AllianceMapUI(Clone)/Roles/King/Role").GetComponent<UILabel>().text);
                Assert.Equal("Open", Find("AllianceMapUI(Clone)/Roles/Member1/Name").GetComponent<UILabel>().text);

                Click("AllianceMapUI(Clone)/HomeButton");
                until = System.DateTime.Now.AddSeconds(20);
                while (!(Session.Instance.Scenes.CurrentView is WorldView) && System.DateTime.Now < until)
                {
                    EngineHost.RunFrame();
                }
                Assert.IsType<CanvasHud>(Assert.IsType<WorldView>(Session.Instance.Scenes.CurrentView).HudUi);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        static GameObject Find(string path) => StartTests.Find(path);

        static void Click(string path) => StartTests.Click(path);

        [Fact]
        public void OnlyTheUsersOwnApprovedRequestClaimsTheAlliance()
        {
            var profile = Fresh.Start();
            DeviceSettings.MockedComms = false;
            profile.Clide = "me";
            profile.MembershipRequest = new AllianceMembershipRequestTO { allianceId = "a1", clide = "me" };

            Approve("someone-else");
            var fields = new Dictionary<string, string>();
            Session.Instance.Network.AddLogFields(fields);
            Assert.False(fields.ContainsKey("networkQueueCommands"));

            Approve("me");
            Session.Instance.Network.AddLogFields(fields);
            Assert.Equal("ClaimMembership", fields["networkQueueCommands"]);
            Assert.Null(profile.MembershipRequest);
        }

        static void Approve(string clide)
        {
            var to = new NotificationTO
            {
                id = clide, type = NotificationType.AllianceMembership, timestamp = 1,
                membership = new AllianceMembershipRequestTO { allianceId = "a1", clide = clide, status = AllianceMembershipRequestTO.AllianceMembershipStatus.Approved }
            };
            Session.Instance.Notifications.Add(to, NotificationPeriod.Live);
        }
    }
}
