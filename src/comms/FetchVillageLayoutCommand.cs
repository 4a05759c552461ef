/*
 * Requests a player's village layout by clide and snapshot timestamp. The caller sets both public
 * fields before the command runs; Execute also sets the request type explicitly.
 */
using com.torvinex.wolf.commands;

namespace comms
{
    public class FetchVillageLayoutCommand : WolfServiceCommand
    {
        public string clide;
        public long snapshotTimestamp;
        
        protected override void Execute(WolfServiceReq req)
        {
            req.type = ReqRepType.FetchVillageLayout;
            req.fetchVillageLayout = new ReqFetchVillageLayout()
            {
                snapshotTimestamp = snapshotTimestamp,
                clide = clide
            };
        }
    }
}
