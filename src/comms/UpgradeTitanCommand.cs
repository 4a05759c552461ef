/*
 * Upgrades a titan to a given level. TryCreateAndEnqueue checks that a profile with a non-empty
 * name exists, that the level is above the titan's current one and within its upgrade path, and
 * that the level's cost is affordable; only then does it queue the command. Execute, run from the
 * queue, fills the request, raises the local titan level by one step, and spends the cost of the
 * requested level. It then tries to raise the titan's stars and reports analytics.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpgradeTitanCommand : WolfServiceCommand
	{
        TitanTemplate titanTemplate;
        int level;

		public UpgradeTitanCommand() : base()
		{
		}

        public static void TryCreateAndEnqueue(TitanTemplate titan, int newLevel)
		{
		    Session session = Session.Instance;
            UserProfile profile = session.Profile;
		    if (profile == null)
            {
		        return;
            }
		    if (String.IsNullOrEmpty(profile.Name))
            {
		        return;
            }
		    // The new level must be strictly above the current one; with current level 2, newLevel
		    // 1 or 2 is rejected.
		    if (newLevel <= profile.Titans.GetTitanLevel(titan))
            {
                JBLogger.Error(string.Format("Titan {0} is already at or above level {1}", titan.id, newLevel));
                return;
            }
		    // levels is indexed by level, so valid levels run from 0 to Length - 1. With 5
		    // entries, newLevel 5 is rejected and the cap is logged as 4. A titan with no upgrade
		    // path is logged with cap 0.
		    if (titan.upgradePath == null || newLevel >= titan.upgradePath.levels.Length)
            {
                JBLogger.Error(string.Format("Titan {0} already hit its level cap of {1}", titan.id, titan.upgradePath == null ? 0 : titan.upgradePath.levels.Length - 1));
                return;
            }
		    if (!profile.Resources.CanAfford(titan.upgradePath.levels[newLevel].cost))
            {
                JBLogger.Error(string.Format("Next level {0} for titan {1} is not affordable", newLevel, titan.id));
                return;
            }
            UpgradeTitanCommand command = new UpgradeTitanCommand
            {
                titanTemplate = titan,
                level = newLevel
            };
            session.Network.Enqueue(command);
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			req.upgradeTitan = new ReqUpgradeTitan();
            req.upgradeTitan.titanId = titanTemplate.id;
            req.upgradeTitan.upgradeLevel = level;
            
            UserProfile profile = Session.Instance.Profile;
            profile.Titans.IncrementTitanLevel(titanTemplate.id);

            // The cost comes from the requested level's entry, the same entry checked for
            // affordability before enqueuing.
            Resource cost = titanTemplate.upgradePath.levels[level].cost;
            profile.Resources.Spend(cost);
		    TitanUtils.TryIncreaseStars(titanTemplate);
            Analytics.TrackEvent("ig.buy", new Dictionary<string, string>
            {
                { "ig_item", "titan-" + titanTemplate.id + "-" + level },
                { "ig_item_quantity", "1" },
                { "ig_currency_type_spend", cost.type.ToString() },
                { "ig_currency_quantity_spend", cost.amount.ToString() },
                { "ig_item_group", "titan" }
            });
		}
	}
}
