/*
 * Times named operations and tracks memory: StartRecord creates or reuses one PerformanceRecord
 * per name in a static dictionary, and End adds each finished run's duration and memory figures to
 * that record. Records started through StartAnalyticRecord also pass each run's milliseconds to
 * AnalyticsDelegate. A record only measures between a Start and the matching End; Cancel discards
 * the run in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class LoadTimeTracker
{
    /// <summary>
    /// Receives the record name and that run's milliseconds; nothing is sent while it is null.
    /// </summary>
    public static Action<string, float> AnalyticsDelegate;

    private class PerformanceRecord
    {
        public string Name;
        public DateTime StartTime;
        public float FirstTimeTaken;
        public float MaxTimeTaken;
        public float FirstTimeMem;
        public float TotalTimeTaken;
        public float MaxMem;
        public float MaxMemIncrease;
        public int Count;
        public StackTrace StackTrace;
        public bool SendToAnalytics;
        private float startMem;
        private bool inprogress;

        public PerformanceRecord(string name)
        {
            this.Name = name;
        }

        public void Start()
        {
            // A Start during a run in progress is ignored, so the earlier start time and memory
            // stay.
            if (!this.inprogress)
            {
                this.inprogress = true;
                this.StartTime = DateTime.Now;
                this.startMem = UnityEngine.Profiler.GetTotalAllocatedMemory();
            }
        }

        public void Cancel()
        {
            this.inprogress = false;
        }

        public void End()
        {
            if (inprogress)
            {
                inprogress = false;
                // Example: runs of 120 ms then 80 ms give FirstTimeTaken 120, MaxTimeTaken 120,
                // TotalTimeTaken 200 and Count 2.
                float msTaken = (float)(DateTime.Now - this.StartTime).TotalMilliseconds;
                uint memNow = UnityEngine.Profiler.GetTotalAllocatedMemory();

                if (this.Count == 0)
                {
                    this.FirstTimeTaken = msTaken;
                    this.FirstTimeMem = memNow;
                }

                // Negative when memory fell during the run; MaxMemIncrease then keeps its previous
                // value, which starts at 0.
                float memDiff = memNow - this.startMem;
                this.MaxMem = Math.Max(this.MaxMem, memNow);
                this.MaxTimeTaken = Math.Max(this.MaxTimeTaken, msTaken);
                this.MaxMemIncrease = Math.Max(this.MaxMemIncrease, memDiff);

                this.TotalTimeTaken += msTaken;
                this.Count++;

                if (this.SendToAnalytics && AnalyticsDelegate != null)
                {
                    AnalyticsDelegate(this.Name, msTaken);
                }
            }
        }
    };

    /// <summary>
    /// Shared by all callers; a name maps to one record for the life of the dictionary.
    /// </summary>
    private static Dictionary<string, PerformanceRecord> NameToRecord = new Dictionary<string, PerformanceRecord>();

    public static void StartAnalyticRecord(string name, bool firstTimeOnly = false)
    {
        PerformanceRecord record = StartRecord(name, firstTimeOnly);
        if (record != null)
        {
            // Once set, the flag stays on the record, so later runs of that name are also sent.
            record.SendToAnalytics = true;
        }
    }


    public static void EndAnalyticRecord(string name)
    {
        if (NameToRecord.ContainsKey(name))
        {
            NameToRecord[name].End();
        }
    }

    public static void StartDebugRecord(string name, bool firstTimeOnly = false)
    {

    }

    public static void EndDebugRecord(string name)
    {

    }

    private static PerformanceRecord StartRecord(string name, bool firstTimeOnly)
    {
        PerformanceRecord recordInfo;
        if (NameToRecord.ContainsKey(name))
        {
            // With firstTimeOnly, an existing name returns null and no new run starts, so the name
            // is only ever timed once until ClearRecords.
            if (firstTimeOnly)
            {
                return null;
            }
            recordInfo = NameToRecord[name];
        }
        else
        {
            recordInfo = new PerformanceRecord(name);
            NameToRecord[name] = recordInfo;
        }
        recordInfo.Start();

        return recordInfo;
    }

    public static void ClearRecords()
    {
        // Dropping all records lets firstTimeOnly names be timed again.
        NameToRecord.Clear();
    }

    public static void CancelTimer(string name)
    {
        if (NameToRecord.ContainsKey(name))
        {
            NameToRecord[name].Cancel();
        }
    }

    public static string GetLoadTimesReport(bool tabbed = false)
    {
        return string.Empty;
    }
}
