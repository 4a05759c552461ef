using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using Xunit;

namespace Tests
{
    /// <summary>Alliance flows as the game runs them from server notifications.</summary>
    [Collection("Engine")]
    public class AllianceTests
    {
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
