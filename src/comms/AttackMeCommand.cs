/*
 * Enqueues an empty attack-me request on the session network. Execute later attaches that same
 * request object to the outgoing service request, so the command carries no parameters.
 */
using com.torvinex.wolf.commands;

namespace comms
{
    /// <summary>
    /// Command object for enqueuing an attack-me request.
    /// <seealso cref="WolfServiceCommand"/>
    /// </summary>
    public class AttackMeCommand : WolfServiceCommand
    {
        private ReqAttackMe attackMe;

        public AttackMeCommand()
            : base()
        {
        }

        public static void CreateAndEnqueue()
        {
            var cmd = new AttackMeCommand();
            cmd.attackMe = new ReqAttackMe();

            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.attackMe = this.attackMe;
        }
    }
}
