/*
 * Reports offensive content to the server. ReportPlayer fills in the player id, the chosen reason
 * and the source notification. ReportAllianceName fills in only the alliance id, with the fixed
 * offensive-alliance-name reason. Both queue the command, and Execute puts the prepared report on
 * the request.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
    public class ReportOffenceCommand : WolfServiceCommand
    {
        private ReqReportOffence reportOffence;

        public static void ReportPlayer(string clide, ReportReason reason, 
            NotificationTO srcNotification)
        {
            ReportOffenceCommand cmd = new ReportOffenceCommand();
            cmd.reportOffence = new ReqReportOffence();
            cmd.reportOffence.clide = clide;
            cmd.reportOffence.reason = reason;
            cmd.reportOffence.reportedMessage = srcNotification;
            Session.Instance.Network.Enqueue(cmd);
        }

        public static void ReportAllianceName(string allianceId)
        {
            ReportOffenceCommand cmd = new ReportOffenceCommand();
            cmd.reportOffence = new ReqReportOffence();
            cmd.reportOffence.allianceId = allianceId;
            cmd.reportOffence.reason = ReportReason.OffensiveAllianceName;
            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.reportOffence = this.reportOffence;
        }
    }
}
