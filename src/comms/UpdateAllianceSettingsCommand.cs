/*
 * Uploads the player's alliance Type, MotD and Motto. CreateAndEnqueue does nothing when there is
 * no alliance. Execute reads the settings from Session.Instance.MyAlliance when the queue runs, so
 * edits made after enqueuing but before sending are included.
 */
using System;
using com.torvinex.wolf.commands;

namespace comms
{
	public class UpdateAllianceSettingsCommand : WolfServiceCommand
	{

		public UpdateAllianceSettingsCommand() : base()
		{
		}

        public static void CreateAndEnqueue()
        {
            if (Session.Instance.MyAlliance == null)
            {
                return;
            }
            
			UpdateAllianceSettingsCommand command = new UpdateAllianceSettingsCommand();
		    Session.Instance.Network.Enqueue(command);
        }
        
        protected override void Execute(WolfServiceReq req)
		{
		    Alliance alliance = Session.Instance.MyAlliance;
		    
			req.updateAllianceSettings = new ReqUpdateAllianceSettings();
			req.updateAllianceSettings.type = alliance.Info.Type;
			req.updateAllianceSettings.motd = alliance.Info.MotD;
			req.updateAllianceSettings.moto = alliance.Info.Motto;
		}
	}
}
