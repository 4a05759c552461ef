/*
 * Pays premium currency to end a contest stage early. TryAndEnqueue skips contests that are
 * missing or have no id. It then checks the premium cost through Requirements.Act and queues the
 * command only on success. Execute spends the cost, sends the contest id and clears the contest's
 * local entry.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;
using UnityEngine;

namespace comms
{
    public class PayToSkipContestCommand : WolfServiceCommand
    {
        private ContestStageBase contest;

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;

            // The cost is recomputed from the time left when the request is built, so it can
            // differ from the amount checked in TryAndEnqueue.
            int cost = TimeCost.GetCostForTime(contest.GetTimeToExpire());
            profile.Resources.Spend(ResourceType.Premium, cost);

            req.payToSkipContest = new ReqPayToSkipContest
                {
                    contestId = contest.Id,
                    spent = ConfigUtils.CreateResource(ResourceType.Premium, cost)
                };

            // Clear local cache
            Session.Instance.Contests.ClearContest(contest.ContestTemplate.type);
        }

        public static void TryAndEnqueue(ContestTemplate template)
        {
            ContestStageBase contest = Session.Instance.Contests.Get(template.type);
            if (contest == null || string.IsNullOrEmpty(contest.Id))
            {
                return;
            }

            int cost = TimeCost.GetCostForTime(contest.GetTimeToExpire());
            Requirements.Act(ConfigUtils.CreateResource(ResourceType.Premium, cost), result =>
            {
                if (result.Success)
                {
                    PayToSkipContestCommand command = new PayToSkipContestCommand { contest = contest };
                    Session.Instance.Network.Enqueue(command);
                }
                else
                {
                    // On failure nothing is queued and no resources change.
                    Logger.InfoCh("UI", "Failed requirements for PayToSkipContest");
                }
            });
        }
    }
}
