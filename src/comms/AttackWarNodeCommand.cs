/*
 * Attacks a war contest node through the shared attack flow without a battle stone cost. The
 * factory stores the node and contest type, then runs the flow. Execute marks the attack on an
 * in-progress stage and sends the node and contest ids. PrepareWorldSetup tags the resulting setup
 * as a war battle, applies the contest titan rule and sets the win rewards.
 */
using System;
using System.Linq;

using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    /// <summary>
    /// Command for launching battles against war contest nodes. Works quite similar to <see cref="AttackPlayerCommand"/>.
    /// <seealso cref="AttackPlayerCommand"/>
    /// </summary>
    class AttackWarNodeCommand : AttackPlayerCommand
    {
        private WarNodeTO node;
        private ContestType contestType;

        public AttackWarNodeCommand()
        {
        }

        /// <summary>
        /// Both fields must be set before the flow starts, because Execute and PrepareWorldSetup
        /// read them later.
        /// </summary>
        public static Coroutine StartCoroutine(WarNodeTO node, ContestType contestType)
        {
            var instance = new AttackWarNodeCommand();
            instance.node = node;
            instance.contestType = contestType;
            return Session.Instance.StartCoroutine(instance.GetAndFightCoroutine());
        }

        protected override void Execute(WolfServiceReq req)
        {
            // The stage is fetched even when it is not in progress, since its id is sent with the
            // request either way.
            WarContestStage stage = Session.Instance.Contests.GetWarStage(contestType);
            if (stage is WarStageInProgress)
            {
                stage.OnPlayerStartAttackNode(Session.Instance.Profile, this.node.nodeId);
            }

            req.attackContestNode = new ReqAttackContestNode()
            {
                contestNodeId = this.node.nodeId,
                contestId = stage.Id
            };
        }

        protected override void PrepareWorldSetup(PVPWorldSetup setup)
        {
            setup.ContestNodeId = this.node.nodeId;
            setup.ContestType = this.contestType;

            setup.battleType = BattleType.BTWar;

            var rewards = new BattleSetupRewards();
            setup.Rewards = rewards;

            // Titan rule: Disallow using a titan if one has already been used (granted or donated)
            var stage = Session.Instance.Contests.GetWarStage(contestType);
            // Under the use-once rule, a given titan that was already used in this contest is
            // swapped for the highest level titan not yet used.
            if (((AllianceWarConfig)stage.ContestTemplate.contestConfig).titanRuleType == ContestTitanRuleType.ContestTitanRuleOnlyUseOnce)
            {
                var profile = Session.Instance.Profile;
                var usedTitans = stage.GetAllTitansUsed(profile.Clide, profile.Alliance);
                if (setup.TitanGiven != null && usedTitans.Contains(setup.TitanGiven.id))
                {
                    var titans = profile.Titans;
                    var unusedTitansFound = titans.FindTitansAvailable(x => !usedTitans.Contains(x.id));
                    titans.GetHighestLevelTitanFromList(unusedTitansFound, out setup.TitanGiven, out setup.TitanLevel);
                }
            }

            // The rewards object is already attached to the setup, so adding to it here updates
            // the setup.
            rewards.WinningResources.Add(setup.PlayerToAttack.winResources);
        }

        protected override PlayerToAttackTO GetPlayerToAttack(WolfServiceResult result)
        {
            var response = result.Response;
            // A missing response or node payload yields null, which makes the shared flow call
            // OnFailed.
            return response != null && response.attackContestNode != null ? response.attackContestNode.playerToAttack : null;
        }

        protected override void OnFailed(WolfServiceResult result)
        {
            BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
            {
                Title = Lang.Tran("attackplayernode-fail-title", "Error"),
                Headline = Lang.Tran("attackplayernode-fail-headline", "Sorry!"),
                Body = Lang.Tran("attackplayernode-fail", "Sorry there was a problem."),
            });
        }

        protected override bool CostsBattleStone()
        {
            return false;
        }
    }
}
