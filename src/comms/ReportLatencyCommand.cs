/*
 * Sends a latency report to the server. CreateAndEnqueue stores the given report, and Execute
 * places it on the request as it is.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;

namespace comms
{
    public class ReportLatencyCommand : WolfServiceCommand
    {
        private ReqLatencyReport report;

        public static ReportLatencyCommand CreateAndEnqueue(ReqLatencyReport report)
        {
            ReportLatencyCommand cmd = new ReportLatencyCommand();
            cmd.report = report;
            Session.Instance.Network.Enqueue(cmd);
            return cmd;
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.latencyReport = report;
        }
    }
}
