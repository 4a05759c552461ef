/*
 * Filters each timed request by name into a running tally, and on a schedule driven by the
 * per-frame Update turns that tally into one latency report command queued on the session's
 * network.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.logger;

namespace comms
{
    /// <summary>
    /// Gathers round-trip times per request type and sends them to the server every
    /// latencyReportFrequencySecs. When globals.latencyRPCNamesToReport is set, only those names
    /// are kept.
    /// </summary>
    public class NetworkLatencyReporter
    {
        private readonly LatencyStats stats = new LatencyStats();
        /// <summary>
        /// Starts at the current time, so the first Update after construction is already due.
        /// </summary>
        private DateTime nextReport = DateTime.UtcNow;

        public void Record(string key, DateTime sendTime)
        {
            // The cast drops the fraction, so a gap of 12.9 ms counts as 12.
            Record(key, (int)(DateTime.Now - sendTime).TotalMilliseconds);
        }

        public void Record(string key, int milliseconds)
        {
            var names = Config.Shared != null && Config.Shared.globals != null ? Config.Shared.globals.latencyRPCNamesToReport : null;
            // A null or empty name list keeps every key; otherwise a key not in the list is
            // dropped.
            if (names != null && names.Length > 0 && Array.IndexOf(names, key) < 0)
            {
                return;
            }
            stats.Add(key, milliseconds);
        }

        /// <summary>Called every frame by the network; sends the gathered times when a report is due.</summary>
        public void Update()
        {
            var now = DateTime.UtcNow;
            if (now < nextReport)
            {
                return;
            }
            // The next slot is set before the checks below, so an offline or empty round still
            // waits a full interval; a configured 5 seconds becomes 10.
            nextReport = now.AddSeconds(Math.Max(10f, Config.DeviceConfig.latencyReportFrequencySecs));
            if (stats.Count == 0 || !Session.HasInstance || Session.Instance.Network == null || !Session.Instance.Network.IsOnline())
            {
                return;
            }

            var entries = stats.TakeAll();
            var report = new ReqLatencyReport();
            // These are parallel arrays: index i of each one describes the same key.
            report.keys = new string[entries.Count];
            report.counts = new int[entries.Count];
            report.averageMs = new int[entries.Count];
            report.minMs = new int[entries.Count];
            report.maxMs = new int[entries.Count];
            for (int i = 0; i < entries.Count; i++)
            {
                report.keys[i] = entries[i].key;
                report.counts[i] = entries[i].count;
                report.averageMs[i] = entries[i].AverageMs;
                report.minMs[i] = entries[i].minMs;
                report.maxMs[i] = entries[i].maxMs;
            }
            ReportLatencyCommand.CreateAndEnqueue(report);
        }
    }
}
