/*
 * Tests that alliance project and relic notifications, added to the session's notification list,
 * change the player's own alliance. Join builds a profile from the shipped config and makes it a
 * member of alliance "a1", so that Session.Instance.MyAlliance is that alliance. Notify gives each
 * notification a new id and a fixed timestamp, then adds it with a period. The theories then check
 * the projects, perks, relics and the non-battle queue for each period, and Dispose resets the
 * engine after every test.
 */
using System;
using System.IO;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using raksha;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Alliance project and relic notifications, as the server delivers them, changing the alliance they name.</summary>
    [Collection("Engine")]
    public class NotificationTests : IDisposable
    {
        public void Dispose()
        {
            EngineHost.ResourcesPath = null;
            EngineHost.Reset();
        }

        static Alliance Join()
        {
            // The shipped config and layouts; loaded into its world, as the alliance's live notifications need.
            EngineHost.ResourcesPath = StartTests.FindResources();
            // The profile starts from a GameConfig read back from the baked config's serialized
            // bytes, loaded with its world, as the live notifications need.
            var profile = Fresh.Start(ProtoInput.FromBytes<GameConfig>(Config.SharedBaked.ToBytes(), Config.GameHandle.Root));
            profile.Load(true);
            profile.Clide = "me";
            var alliance = new Alliance("a1");
            // The starting state is perk "old-perk", owned relic "crown" and bidding relic "orb";
            // the relic theory's expected values are measured against these.
            alliance.PopulateFromTO(new AllianceTO { id = "a1", name = "A", perkIds = new[] { "old-perk" }, ownedRelicId = "crown", biddingRelicId = "orb" });
            alliance.Members.Add(profile, Config.Shared.GetAllianceRoleConfigById("member"));
            // Membership of the player's profile is what should make this the session's alliance,
            // which the notifications act on; the test stops here if it does not.
            Assert.Same(alliance, Session.Instance.MyAlliance);
            return alliance;
        }

        static void Notify(NotificationTO to, NotificationPeriod period)
        {
            // A new Guid per call keeps notifications with equal contents, such as the two
            // identical completions below, from sharing an id.
            to.id = Guid.NewGuid().ToString();
            to.timestamp = 1;
            Session.Instance.Notifications.Add(to, period);
        }

        static NotificationTO Donation(string clide, int mine, int total)
        {
            // Player name and clide are the same string; playerDonated is that member's own figure
            // and totalDonated the alliance's total after the donation.
            return new NotificationTO
            {
                type = NotificationType.ProjectDonation,
                projectDonation = new AllianceProjectDonationNotifcationTO { projectTemplateId = "wall", clide = clide, playerName = clide, playerDonated = mine, totalDonated = total }
            };
        }

        /// <summary>
        /// Runs once for each of the Live, AtSync and Historic periods.
        /// </summary>
        [Theory]
        [InlineData(NotificationPeriod.Live)]
        [InlineData(NotificationPeriod.AtSync)]
        [InlineData(NotificationPeriod.Historic)]
        public void ProjectDonationsAndCompletionUpdateTheLoadedProjectAndLivePerks(NotificationPeriod period)
        {
            var alliance = Join();
            // Before the projects are loaded a donation is left to the later load.
            Notify(Donation("ann", 10, 10), NotificationPeriod.Live);
            Assert.Empty(alliance.Projects.States);

            // Only after this load does a donation have a project state to land in; the listeners
            // count the updates and completions that follow.
            alliance.Projects.PopulateFromTO(new[] { new AllianceProjectStatusTO { projectTemplateId = "wall", inProgress = true } });
            var state = alliance.Projects.FindByTemplateId("wall");
            int updates = 0, completions = 0;
            state.Updated += () => updates++;
            state.Completed += () => completions++;

            // Traced: ann 10, then bob 30 (total 40), then ann 25 (total 55); ann's entry is
            // replaced rather than added, leaving two entries and a total of 55 from the last
            // notice, with three updates fired.
            Notify(Donation("ann", 10, 10), period);
            Notify(Donation("bob", 30, 40), period);
            Notify(Donation("ann", 25, 55), period);
            // One entry per member, holding their latest figure; the project holds the alliance's total.
            Assert.Equal(new[] { ("ann", 25), ("bob", 30) }, state.Donations.Select(d => (d.clide, d.donated)).ToArray());
            Assert.Equal(55, state.To.totalDonated);
            Assert.Equal(2, state.To.donations.Length);
            Assert.Equal(3, updates);

            var done = new AllianceProjectStatusTO { projectTemplateId = "wall", completed = true, totalDonated = 200, currentPerkIds = new[] { "wall-perk" } };
            Notify(new NotificationTO { type = NotificationType.ProjectStatus, projectStatus = done }, period);
            // A repeated completion is sent so the test can check that Completed fires only once.
            Notify(new NotificationTO { type = NotificationType.ProjectStatus, projectStatus = done }, period);

            // The same entry (and its listeners) carries the new status; completion is told once.
            Assert.Same(state, alliance.Projects.States.Single());
            Assert.True(state.IsCompleted);
            Assert.False(state.InProgress);
            Assert.Equal(200, state.To.totalDonated);
            Assert.Equal(1, completions);
            // Perks change only with a live status; the completion is celebrated unless historic.
            Assert.Equal(period == NotificationPeriod.Live ? new[] { "wall-perk" } : new[] { "old-perk" }, alliance.Perks.Ids);
            // PopNonBattleQueue gives true when a celebration was queued, which is expected for
            // Live and AtSync but not for Historic.
            Assert.Equal(period != NotificationPeriod.Historic, Session.Instance.Queues.PopNonBattleQueue());
        }

        /// <summary>
        /// Each row gives the type, the period, the expected owned and bidding relic ids, and
        /// whether a non-battle queue entry results. For example, a lost bid clears the bidding
        /// relic to "" when Live, but leaves "orb" and queues an entry at AtSync.
        /// </summary>
        [Theory]
        [InlineData(NotificationType.RelicChanged, NotificationPeriod.Live, "gem", "orb", false)]
        [InlineData(NotificationType.RelicChanged, NotificationPeriod.AtSync, "crown", "orb", false)]
        [InlineData(NotificationType.RelicBiddingChanged, NotificationPeriod.Live, "crown", "gem", false)]
        [InlineData(NotificationType.RelicBiddingChanged, NotificationPeriod.AtSync, "crown", "orb", false)]
        [InlineData(NotificationType.RelicBiddingLost, NotificationPeriod.Live, "crown", "", false)]
        [InlineData(NotificationType.RelicBiddingLost, NotificationPeriod.AtSync, "crown", "orb", true)]
        [InlineData(NotificationType.RelicBiddingLost, NotificationPeriod.Historic, "crown", "orb", false)]
        public void RelicNotificationsChangeTheAllianceRelicsOnlyLive(NotificationType type, NotificationPeriod period, string owned, string bidding, bool queued)
        {
            var alliance = Join();
            // All three payloads are filled in; the expected values show that only the payload
            // matching the type takes effect, and only when the period is Live.
            Notify(new NotificationTO
            {
                type = type,
                relicChanged = new RelicChangedTO { ownedRelicId = "gem" },
                relicBiddingChanged = new RelicBiddingChangedTO { biddingRelicId = "gem" },
                relicBiddingLost = new RelicBiddingLostTO { relicId = "orb" },
            }, period);

            Assert.Equal((owned, bidding), (alliance.Info.RelicId, alliance.Info.CurrentBiddingRelicId));
            // A lost bid found at sync waits for a quiet moment to be told; live it is told at once.
            Assert.Equal(queued, Session.Instance.Queues.PopNonBattleQueue());
        }
    }
}
