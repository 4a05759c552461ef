using System;

/// <summary>
/// Premium currency to skip a wait: free under the configured free seconds, otherwise interpolated
/// between the configured prices for a minute, an hour, a day and a week (rounded up).
/// </summary>
public static class TimeCost
{
    public static int GetCostForTime(TimeSpan time)
    {
        var g = Config.Shared.globals;
        double secs = time.TotalSeconds;
        if (secs <= 0 || secs <= g.timeSkipFreeSecs)
        {
            return 0;
        }
        double[] anchorSecs = { 0, 60, 3600, 86400, 604800 };
        double[] anchorCost = { 0, g.timeSkipMin, g.timeSkipHour, g.timeSkipDay, g.timeSkipWeek };
        for (int i = 1; i < anchorSecs.Length; i++)
        {
            if (secs <= anchorSecs[i] || i == anchorSecs.Length - 1)
            {
                double t = (secs - anchorSecs[i - 1]) / (anchorSecs[i] - anchorSecs[i - 1]);
                return Math.Max(1, (int)Math.Ceiling(anchorCost[i - 1] + (anchorCost[i] - anchorCost[i - 1]) * t));
            }
        }
        return 0;
    }
}
