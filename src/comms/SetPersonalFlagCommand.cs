/*
 * Changes the player's personal flag: Execute sends the new flag and, as a local prediction, sets
 * it on the profile info and also on the player's own member entry when they are in an alliance.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	class SetPersonalFlagCommand : WolfServiceCommand
	{
		public PersonalFlag flag;
		
		public static SetPersonalFlagCommand CreateAndEnqueue(PersonalFlag flag)
		{
			var command = new SetPersonalFlagCommand
			{
				flag = flag
			};
			Session.Instance.Network.Enqueue(command);
			return command;
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			req.setPersonalFlag = new ReqSetPersonalFlag
			{
				flag = flag
			};
			
			// Only for flag update prediction.
			Session.Instance.Profile.Info.SetPersonalFlag(flag);
			
			Alliance alliance = Session.Instance.Profile.Alliance;
			if(alliance != null)
			{
				AllianceMember member = alliance.FindPlayerMembership();
				if(member != null)
				{
					member.Flag = flag;
				}
			}
		}
	}
}
