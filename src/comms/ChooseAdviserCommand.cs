/*
 * Makes a titan the player's adviser: Execute stores the titan's id on the profile, sets that
 * titan to the configured initial adviser level, and asks the server for the same selection.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms {
	public class ChooseAdviserCommand : WolfServiceCommand {

		private TitanTemplate titan;

		public ChooseAdviserCommand() {}	// for reflection

		public static void CreateAndEnqueue(TitanTemplate titan) {
			ChooseAdviserCommand command = new ChooseAdviserCommand{ titan = titan };
			Session.Instance.Network.Enqueue(command);
		}

		protected override void Execute(WolfServiceReq req) {
			UserProfile profile = Session.Instance.Profile;
			profile.profileExtraTo.adviserTitanId = titan.id;
			profile.Titans.SetTitanLevel(titan.id, Config.Shared.globals.initAdvisorTitanLevel);
			req.selectAdvisor = new ReqSelectAdvisor { titanId = titan.id };
		}
	}
}
