/*
 * Grants a free battle-stone top-up. Execute asks for an amount equal to the configured stones
 * cap, cast to int. It then locally decrements the remaining free top-up count and adds that
 * amount of stones, before the server answers.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
    /// <summary>
    /// issue a free top up
    /// </summary>
    class FreeTopupCommand : WolfServiceCommand
    {
        static public void CreateAndEnqueue()
        {
            FreeTopupCommand cmd = new FreeTopupCommand();
            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.freeTopup = new ReqFreeTopup()
            {
                amount = (int) Config.Shared.globals.stonesCap,
                resource = ResourceType.Stones,
            };

            UserProfile profile = Session.Instance.Profile;
            profile.profileExtraTo.freeBattleStoneTopups--;
            profile.Resources.Add(req.freeTopup.resource, req.freeTopup.amount);
        }
    }
}
