/*
 * Charges the stone cost of a guardian-mode PVP battle and reports the battle start to analytics.
 * EnqueueForGuardian queues a command only when the setup has a cost. Execute then builds the pay
 * request and deducts the same cost from the local profile straight away. It also attaches the
 * profile's stone harvest time, invalidates reminders and sends a "pvp.start" event with battle,
 * defender and contest details.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
    public class PayForGuardianBattleCommand : WolfServiceCommand
    {
        private PVPWorldSetup setup;

        public static void EnqueueForGuardian(PVPWorldSetup setup)
        {
            Resource cost = setup.GetCostToBattle();
            // A battle with no cost queues nothing, so no pay request and no "pvp.start" event are
            // sent for it.
            if (!ConfigUtils.HasCost(cost)) return;
            Session.Instance.Network.Enqueue(new PayForGuardianBattleCommand { setup = setup });
        }

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;
            Resource costToBattle = setup.GetCostToBattle();
            req.payForGuardianModeBattle = new ReqPayForGuardianModeBattle
                {
                    battleId = setup.battleId,
                    spendResource = new[] {costToBattle}
                };
            // The cost comes off the local resources while the request is built, before any server
            // reply. The harvest time read below is taken after this spend.
            profile.Resources.Spend(costToBattle);
            req.payForGuardianModeBattle.stoneHarvestTime = profile.profileExtraTo.stonesHarvestTime;

            Session.Instance.Reminders.Invalidate();

            com.torvinex.wolf.liveconfig.PointsEvent ge = profile.GuardianMode.FindVisibleSeason();
            // A visible season counts only if it is active at the current server time. That choice
            // sets the contest type to "Arena Season" or "Guardian Mode".
            bool isSeason = ge != null && ge.IsActive(ServerTime.NowMs);

            WorldPlayerInfo defender = setup.Defender;
            // pv_contest_sequence is the target's difficulty plus two, so difficulty 1 gives "3";
            // it is "0" when no player to attack is set. The alliance id is null for a defender
            // without an alliance.
            var keyValues = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"transaction_id", setup.battleId},
                    {"pv_defender_id", defender.Clide},
                    {"pv_defender_alliance_id", defender.Alliance != null ? defender.Alliance.Id : null},
                    {"ig_currency_type_spend", ResourceType.Stones.ToString()},
                    {"ig_currency_quantity_spend", setup.GetCostToBattle().amount.ToString()},
                    {"ig_item_group", "battle"},
                    {"pv_contest_type", isSeason ? "Arena Season" : "Guardian Mode"},
                    {"pv_contest_sequence", (setup.PlayerToAttack != null ? setup.PlayerToAttack.difficulty + 2 : 0).ToString()}
                };

            // Dictionary.Add throws on a duplicate key, so each relic entry is added only when its
            // key is absent. Entries already in the dictionary keep their values.
            if (profile.InAlliance && profile.Alliance.Info != null && !string.IsNullOrEmpty(profile.Alliance.Info.RelicId))
            {
                if (!keyValues.ContainsKey("ig_item"))
                {
                    keyValues.Add("ig_item", profile.Alliance.Info.RelicId);
                }

                if (!keyValues.ContainsKey("ig_item_group"))
                {
                    keyValues.Add("ig_item_group", Analytics.RELIC_ITEM_GROUP);
                }
            }

            Analytics.TrackEvent("pvp.start", keyValues);
        }
    }
}
