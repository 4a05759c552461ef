/*
 * Upgrade-troop completion: StartSequence enqueues a FinishUpgradeTroopCommand carrying the chosen
 * target template and opens the upgraded-troop dialog at once. Later, when the network queue runs
 * Execute, the command fills the finish request with the owned troop's id and applies the upgrade
 * to the local profile. The targetUpgrade field carries the template from StartSequence to
 * Execute.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	public class FinishUpgradeTroopCommand : WolfServiceCommand
	{
        private TroopTemplate targetUpgrade;

		public FinishUpgradeTroopCommand() : base()
		{
		}

        public static void StartSequence(TroopTemplate targetUpgrade)
        {
            // A null target enqueues nothing and opens no dialog.
            if (targetUpgrade == null)
            {
                return;
            }

			FinishUpgradeTroopCommand command = new FinishUpgradeTroopCommand() {
                targetUpgrade = targetUpgrade
            };
		    Session.Instance.Network.Enqueue(command);
            
            // The dialog will only exit when the command has been executed
            UpgradedTroopDialog.ShowForTroop(targetUpgrade);
        }

		protected override void Execute(WolfServiceReq req)
		{
            UserProfile profile = Session.Instance.Profile;
            // The request names the troop currently owned on the target's upgrade path, not the
            // target itself, and it is looked up here before FinishTroopUpgrade changes the
            // profile's troops.
            TroopTemplate troop = profile.Troops.GetOwnedTroopTemplate(targetUpgrade.upgradePath);

			req.finishTroop = new ReqFinishTroop();
			req.finishTroop.troopId = troop.id;

            profile.Troops.FinishTroopUpgrade(targetUpgrade);
            profile.SendPreviousBattleSetup();

			Session.Instance.Reminders.Invalidate();
		}
	}
}
