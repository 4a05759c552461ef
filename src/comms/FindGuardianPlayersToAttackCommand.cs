using com.torvinex.wolf.commands;

namespace comms
{
    /// <summary>
    /// requests a list of people for guardian mode
    /// </summary>
    public class FindGuardianPlayersToAttackCommand : WolfServiceCommand
    {
        protected override void Execute(WolfServiceReq req)
        {
            // The request has no fields; the server picks the players for guardian mode.
            req.findGuardianModePlayersToAttack = new ReqFindGuardianModePlayersToAttack() { };
            return;
        }
    }
}// namespace comms
