/*
 * Requests chat with an empty ReqGetChat that carries no parameters.
 */
using com.torvinex.wolf.commands;

namespace comms
{
	class GetChatCommand : WolfServiceCommand
	{
		protected override void Execute(WolfServiceReq req)
		{
            ReqGetChat cmd = new ReqGetChat();
            req.getChat = cmd;
        }
    }
} // namepace comms
