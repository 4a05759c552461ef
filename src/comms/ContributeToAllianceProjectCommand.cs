using System;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;


namespace comms
{
	/// <summary>
	/// requests to contribute to a project.
	/// no alliance is needed on the client side when making this request
	/// </summary>
	class ContributeToAllianceProjectCommand : WolfServiceCommand
    {
        private Transition.Lock transitionLock;
        private AllianceProjectTemplate template;
        private ResourceType resType;
        private int amount;
        private long contributionTime; // timestamp when completed a battle. used for replay sync
        private string relicId;
        /// <summary>
        /// Only a contribution without a relic id shows the quick-load transition; with a relic the
        /// request goes out with no lock held.
        /// </summary>
        static public void Request(AllianceProjectTemplate template, ResourceType resourceType, int amount, long contributionTime,  Action<WolfServiceResp> onResponse, Action onOffline, string relId = null)
		{
            var cmd = new ContributeToAllianceProjectCommand() { template = template, resType = resourceType, amount = amount, contributionTime = contributionTime, relicId = relId };
			// only show transition when no relic is given
			if (string.IsNullOrEmpty(relId))
			{
				cmd.transitionLock = Transition.Show(TransitionType.QuickLoad);
			}
            cmd.Execute(onResponse, onOffline);
		}

		/// <summary>
		/// Builds the request and spends the resources locally before any reply, so the shown
		/// balance drops straight away.
		/// </summary>
		protected override void Execute(WolfServiceReq req)
		{
            var cmd = new ReqContributeToAllianceProject()
            {
                amount = amount,
                projectTemplateId = template.id,
                contributionTime = contributionTime,
                relicId = relicId
            };

            req.contributeToAllianceProject = cmd;

            // assume the resources were consummed right away. this also takes in account possible refunds
            if (amount > 0)
            {
                UserProfile p = Session.Instance.Profile;

                StoredResources resources = p.Resources;
                resources.Spend(resType, amount);

                // Only gold and platinum donations are counted in stats; other resource types are
                // spent without a stat.
                if (resType == ResourceType.Gold)
                {
                    p.Stats.AddStat("gold-donated-proj", amount);
                }
                else if (resType == ResourceType.Platinum)
                {
                    p.Stats.AddStat("rings-donated-proj", amount);
                }
            }

		    return;
		}

        /// <summary>
        /// Releases the transition lock only when one was taken in Request, which happens only
        /// without a relic id.
        /// </summary>
        internal override void HandleResponse(WolfServiceResp resp)
        {
            base.HandleResponse(resp);
            if (transitionLock != null)
            {
                transitionLock.Release();
            }
        }
    }
}// namespace comms
