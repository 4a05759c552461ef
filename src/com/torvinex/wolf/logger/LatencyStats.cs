/*
 * Collects timings in a dictionary keyed by name. Add folds each sample into that key's Entry, and
 * TakeAll hands back every Entry and empties the dictionary for the next period.
 */
using System.Collections.Generic;

namespace com.torvinex.wolf.logger
{
    /// <summary>Round-trip times gathered per key (a request type or "BatchRpc"), in milliseconds.</summary>
    public class LatencyStats
    {
        public class Entry
        {
            public string key;
            public int count;
            public long totalMs;
            /// <summary>
            /// Starts at int.MaxValue so that the first sample always becomes the minimum.
            /// </summary>
            public int minMs = int.MaxValue;
            public int maxMs;

            public int AverageMs
            {
                // Integer division truncates, so 250 ms over 3 samples gives 83.
                get { return count > 0 ? (int)(totalMs / count) : 0; }
            }
        }

        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        public int Count
        {
            get { return entries.Count; }
        }

        public void Add(string key, int ms)
        {
            Entry entry;
            if (!entries.TryGetValue(key, out entry))
            {
                entry = new Entry { key = key };
                entries[key] = entry;
            }
            entry.count++;
            // Totals build up in a long, so many large samples do not overflow the way an int sum
            // would.
            entry.totalMs += ms;
            if (ms < entry.minMs) entry.minMs = ms;
            if (ms > entry.maxMs) entry.maxMs = ms;
        }

        /// <summary>Returns the gathered entries and starts afresh.</summary>
        public List<Entry> TakeAll()
        {
            var all = new List<Entry>(entries.Values);
            entries.Clear();
            return all;
        }
    }
}
