/*
 * Sends a nudge for one stage of a contest: CreateAndEnqueue stores the contest id, template and
 * stage, and Execute puts their ids on the request.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using comms;
using com.torvinex.wolf.config;

using Debug = UnityEngine.Debug;

namespace comms
{
    class NudgeContestCommand : WolfServiceCommand
    {
        ContestTemplate contestTemplate;
        ContestStage stage;
        string contestId;

        public NudgeContestCommand() : base() {}

        public static void CreateAndEnqueue(string contestId, ContestTemplate contestTemplate, ContestStage stage)
        {
            var item = new NudgeContestCommand();
            item.contestId = contestId;
            item.contestTemplate = contestTemplate;
            item.stage = stage;

            Session.Instance.Network.Enqueue(item);
        }

        protected override void Execute(WolfServiceReq req)
        {
            // The template and stage ids are read only now, when the request is built, so both
            // objects must still be non-null at that point.
            req.nudgeContest = new ReqNudgeContest
            {
                contestTemplateId = contestTemplate.id,
                contestId = contestId,
                stageId = stage.id
            };
        }
    }
}
