/*
 * Builds a membership decision for one clide and puts it on the session network queue. When the
 * queue runs the command, Execute copies the stored fields into the outgoing request.
 */
using com.torvinex.wolf.commands;

namespace comms
{
    /// <summary>
    /// Command object for approving or declining a membership request.
    /// <seealso cref="WolfServiceCommand"/>
    /// </summary>
    public class ApproveMembershipCommand : WolfServiceCommand
    {
        bool approved;
        string clide;
        string message;

        public ApproveMembershipCommand() : base()
        {
        }

        public static void Approve(string clide)
        {
            var req = new ApproveMembershipCommand();
            req.clide = clide;
            req.approved = true;
            Session.Instance.Network.Enqueue(req);
        }

        /// <summary>
        /// The approved flag keeps its default of false, so a decline differs from an approval only
        /// by that flag and the optional message.
        /// </summary>
        public static void Decline(string clide, string message)
        {
            var req = new ApproveMembershipCommand();
            req.clide = clide;
            req.message = message;
            Session.Instance.Network.Enqueue(req);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.approveMembership = new ReqApproveMembership()
            {
                clide = clide,
                approved = approved,
                comment = message
            };
        }
    }
}
