/*
 * Changes the alliance flag. CreateAndEnqueue returns null and queues nothing when there is no
 * profile, no alliance membership, or the member's role cannot change the flag; otherwise Execute
 * sends the new flag and sets it on the local alliance info.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	class SetAllianceFlagCommand : WolfServiceCommand
	{
		public AllianceFlag flag;
		
		public static SetAllianceFlagCommand CreateAndEnqueue(AllianceFlag flag)
		{
			UserProfile profile = Session.Instance.Profile;
			if (profile == null || profile.AllianceMembership == null)
			{
				return null;
			}

			if (!profile.AllianceMembership.Role.canChangeFlag)
			{
				return null;
			}

			var command = new SetAllianceFlagCommand
			{
				flag = flag
			};
			Session.Instance.Network.Enqueue(command);
			return command;
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			req.setAllianceFlag = new ReqSetAllianceFlag
			{
				flag = flag
			};
			
			// Only for allianceInfo.lastActiveTs prediction.
			Session.Instance.MyAlliance.Info.SetFlag(flag);
		}
	}
}
