/*
 * Checks that a titan trial pays each reward threshold only once. A fresh player gets a config
 * with two titans and one level trial over both, with thresholds 0.5 and 1. The test raises the
 * titans one at a time and claims through the command the trial dialog uses. After each claim it
 * checks the premium balance and that nothing more is claimable.
 */
using com.torvinex.wolf.config;
using comms;
using Xunit;

namespace Tests
{
    /// <summary>Player actions as the game's screens start them.</summary>
    [Collection("Engine")]
    public class PlayerActionTests
    {
        [Fact]
        public void ATitanTrialPaysEachReachedThresholdOnce()
        {
            // Builds a threshold whose reward is the given amount of premium currency.
            TitanTrialReward Reward(float threshold, int premium)
            {
                return new TitanTrialReward { threshold = threshold, reward = new CurrencyReward { resource = Fresh.Res(ResourceType.Premium, premium) } };
            }
            var profile = Fresh.Start(new GameConfig
            {
                titans = new[] { new TitanTemplate { id = "ares" }, new TitanTemplate { id = "zeus" } },
                titanTrials = new[] { new TitanTrial { id = "trial", titans_id = new[] { "ares", "zeus" }, trialType = TitanTrialType.TTTLevel, amount = 2, rewardThresholds = new[] { Reward(0.5f, 10), Reward(1f, 20) } } },
            });
            var trial = Config.Shared.titanTrials[0];
            // As the trial dialog's claim button does: the next reached, unclaimed threshold.
            void Claim() { ClaimTitanTrialCommand.CreateAndEnqueue(trial, trial.GetClaimableReward(profile)); }

            // One of the two titans at level 2 reaches the 0.5 threshold but not 1.
            profile.Titans.SetTitanLevel("ares", 2);
            Claim();
            Assert.Equal(10, profile.Resources.Get(ResourceType.Premium));
            Assert.Null(trial.GetClaimableReward(profile));

            profile.Titans.SetTitanLevel("zeus", 2);
            Assert.Equal(1f, trial.GetClaimableReward(profile).threshold);
            Claim();
            // 10 from the first threshold plus 20 from the second gives 30, so the 0.5 reward was
            // not paid a second time.
            Assert.Equal(30, profile.Resources.Get(ResourceType.Premium));
            Assert.Null(trial.GetClaimableReward(profile));
        }
    }
}
