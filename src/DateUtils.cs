/*
 * Converts between DateTime values and Unix timestamps in milliseconds or seconds, and turns
 * TimeSpan values into short localized duration strings. Every conversion measures against the
 * shared epoch field: it adds to the epoch to get a DateTime, or subtracts the epoch to get a
 * number. Each string helper picks a translation key and a fallback template from the largest
 * nonzero unit and fills a dictionary of placeholder values. It then passes both to SALang.Tran,
 * which uses the active translator or puts the values into the bracketed names of the template.
 * One overload reads ServerTime.Instance to measure the time left until a server timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DateUtils
{
    /// <summary>
    /// Unix epoch, midnight 1 January 1970. DateTime subtraction ignores Kind, so any local-time
    /// argument below is measured as if it were UTC.
    /// </summary>
    private static DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    public static DateTime UnixTimeStampToDateTime(long unixTimeStampInMS)
    {
        // Positive values move forward from the epoch and negative ones move before it; 1000 gives
        // 00:00:01 on 1 January 1970.
        return epoch.AddMilliseconds(unixTimeStampInMS);
    }

    public static long DateTimeToUnixMSTimestamp(DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        // The cast truncates toward zero, so 1.9 ms becomes 1 and -1.9 ms becomes -1.
        return (long)timeSpan.TotalMilliseconds;
    }

    public static DateTime UnixTimeStampSecondsToDateTime(long unixTimeStampInSeconds)
    {
        return epoch.AddSeconds(unixTimeStampInSeconds);
    }

    public static int DateTimeToUnixMSTimestampSeconds(DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        // Whole seconds are truncated into an int, so any fraction of a second is dropped.
        return (int)timeSpan.TotalSeconds;
    }

    public static float DateTimeToUnixTimestampFloat(DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        // A float keeps about seven significant digits, so a value near 1.7e9 seconds can only
        // land on multiples of 128 seconds.
        return (float)timeSpan.TotalSeconds;
    }

    //
    // Converters
    // 

    public static DateTime ToDateTimeMs(this long unixTimeStampInMS)
    {
        // Extension form of UnixTimeStampToDateTime, called as value.ToDateTimeMs().
        return epoch.AddMilliseconds(unixTimeStampInMS);
    }

    public static DateTime ToDateTimeSecs(this long unixTimeStampInSecs)
    {
        return epoch.AddSeconds(unixTimeStampInSecs);
    }

    public static DateTime ToDateTimeMs(this ulong unixTimeStampInMS)
    {
        // The ulong converts to double for AddMilliseconds, so these overloads accept only times
        // at or after the epoch.
        return epoch.AddMilliseconds(unixTimeStampInMS);
    }

    public static DateTime ToDateTimeSecs(this ulong unixTimeStampInSecs)
    {
        return epoch.AddSeconds(unixTimeStampInSecs);
    }

    public static long ToUnixMs(this DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        return (long)timeSpan.TotalMilliseconds;
    }

    public static double ToUnixSecs(this DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        // Unlike DateTimeToUnixMSTimestampSeconds, this keeps the fractional part, so 1.5 seconds
        // past the epoch gives 1.5.
        return timeSpan.TotalSeconds;
    }

    //
    // Previous String Helpers
    // ------------------------------------------------------------

    public static string CreateFullTimeSpanString(TimeSpan timespan, string fallbackString = "")
    {
        // A negative span returns fallbackString. Passing null as the fallback skips this check,
        // so a negative span falls through to the final seconds branch.
        if (fallbackString != null && timespan.TotalMilliseconds < 0)
        {
            return fallbackString;
        }

        // These are the components of the span, not totals; for a positive span Hours stays within
        // 0 to 23 and Minutes and Seconds within 0 to 59.
        int days = timespan.Days;
        int hours = timespan.Hours;
        int min = timespan.Minutes;
        int secs = timespan.Seconds;

        // The largest nonzero unit picks the format, and every smaller unit is shown even when
        // zero; 1 day 0 h 3 m 4 s gives "1d 0h 3m 4s" from the fallback template.
        if (days > 0)
        {
            string key = "day-hour-minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("day", days.ToString());
            replacements.Add("hour", hours.ToString());
            replacements.Add("minute", min.ToString());
            replacements.Add("second", secs.ToString());

            // The third argument is the template used when no translator is set; SALang swaps each
            // bracketed name for the matching dictionary value.
            return SALang.Tran(key, replacements, "[day]d [hour]h [minute]m [second]s");
        }
        else if (hours > 0)
        {
            string key = "hour-minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("hour", hours.ToString());
            replacements.Add("minute", min.ToString());
            replacements.Add("second", secs.ToString());

            return SALang.Tran(key, replacements, "[hour]h [minute]m [second]s");
        }
        else if (min > 0)
        {
            string key = "minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("minute", min.ToString());
            replacements.Add("second", secs.ToString());

            return SALang.Tran(key, replacements, "[minute]m [second]s");
        }

        // Reached when days, hours and minutes are all zero, including a zero span, which gives
        // "0s".
        string key2 = "second";
        Dictionary<string, string> replacements2 = new Dictionary<string, string>();
        replacements2.Add("second", secs.ToString());

        return SALang.Tran(key2, replacements2, "[second]s");
    }

    public static string CreateFriendlyDateString(DateTime dateTime)
    {
        // "D" is the long date pattern of SALang.Culture, so the wording and order of the parts
        // follow that culture.
        string localDate = dateTime.ToString("D", SALang.Culture);
        return localDate;
    }

    public static string CreateFriendlyTimeSpanString(int seconds, string fallbackString = "")
    {
        // The TimeSpan constructor normalizes seconds above 59, so 3700 becomes 1 h 1 m 40 s and
        // is shown as "1h 1m".
        return CreateFriendlyTimeSpanString(new TimeSpan(0, 0, seconds), fallbackString);
    }

    public static string CreateFriendlyTimeSpanString(DateTime serverTime, string fallbackString = "")
    {
        // Subtracting the current server time gives the time left until serverTime; a moment
        // already past makes the span negative and returns the fallback.
        TimeSpan localTime = serverTime - ServerTime.Instance.GetCurrentTime();
        return CreateFriendlyTimeSpanString(localTime, fallbackString);
    }

    public static string CreateFriendlyTimeSpanString(TimeSpan timespan, string fallbackString = "", bool cutoffSeconds = false)
    {
        if (fallbackString != null && timespan.TotalMilliseconds < 0)
        {
            return fallbackString;
        }

        int days = timespan.Days;
        int hours = timespan.Hours;
        int minutes;

        // At most two units are shown. With days, hours are added only when nonzero, so 2 days 0 h
        // 30 m gives "2d" and 2 days 5 h gives "2d 5h"; minutes and seconds are dropped.
        if (days > 0)
        {
            if (hours > 0)
            {
                string key = "day-hour";
                Dictionary<string, string> replacements = new Dictionary<string, string>();
                replacements.Add("day", days.ToString());
                replacements.Add("hour", hours.ToString());
                return SALang.Tran(key, replacements, "[day]d [hour]h");
            }

            string key2 = "day";
            Dictionary<string, string> replacements2 = new Dictionary<string, string>();
            replacements2.Add("day", days.ToString());
            return SALang.Tran(key2, replacements2, "[day]d");
        }
        
        minutes = timespan.Minutes;

        // Under one day, hours pair with minutes; 90 minutes gives "1h 30m" and exactly 2 hours
        // gives "2h".
        if (hours > 0)
        {
            if (minutes > 0)
            {
                string key = "hour-minute";
                Dictionary<string, string> replacements = new Dictionary<string, string>();
                replacements.Add("hour", hours.ToString());
                replacements.Add("minute", minutes.ToString());
                return SALang.Tran(key, replacements, "[hour]h [minute]m");
            }

            string key2 = "hour";
            Dictionary<string, string> replacements2 = new Dictionary<string, string>();
            replacements2.Add("hour", hours.ToString());
            return SALang.Tran(key2, replacements2, "[hour]h");
        }

        // With cutoffSeconds set, anything under an hour shows only minutes, so 45 seconds gives
        // "0m".
        if (cutoffSeconds)
        {
            string key = "minute";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("minute", minutes.ToString());
            return SALang.Tran(key, replacements, "[minute]m");
        }

        if (minutes > 0)
        {
            string key = "minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("minute", minutes.ToString());
            replacements.Add("second", timespan.Seconds.ToString());
            return SALang.Tran(key, replacements, "[minute]m [second]s");
        }

        string key2_2 = "second";
        Dictionary<string, string> replacements2_2 = new Dictionary<string, string>();
        // Mathf.Max keeps the shown value at zero or above when a null fallback let a negative
        // span reach this point.
        replacements2_2.Add("second", Mathf.Max(0, timespan.Seconds).ToString());
        return SALang.Tran(key2_2, replacements2_2, "[second]s");
    }

    public static string CreateCountdownFullTimeSpanString(TimeSpan timespan, string fallbackString = "")
    {
        if (fallbackString != null && timespan.TotalMilliseconds < 0)
        {
            return fallbackString;
        }

        int days = timespan.Days;
        int hours = timespan.Hours;
        int min = timespan.Minutes;
        int secs = timespan.Seconds;

        // Unlike CreateFullTimeSpanString, the day format drops seconds, and every unit after the
        // first is zero-padded with "00"; 2 days 5 h 7 m gives "2d 05h 07m".
        if (days > 0)
        {
            string key = "day-hour-minute";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("day", days.ToString());
            replacements.Add("hour", hours.ToString("00"));
            replacements.Add("minute", min.ToString("00"));

            return SALang.Tran(key, replacements, "[day]d [hour]h [minute]m");
        }
        else if (hours > 0)
        {
            string key = "hour-minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("hour", hours.ToString("00"));
            replacements.Add("minute", min.ToString("00"));
            replacements.Add("second", secs.ToString("00"));

            return SALang.Tran(key, replacements, "[hour]h [minute]m [second]s");
        }
        else if (min > 0)
        {
            string key = "minute-second";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("minute", min.ToString("00"));
            replacements.Add("second", secs.ToString("00"));

            return SALang.Tran(key, replacements, "[minute]m [second]s");
        }

        string key2 = "second";
        Dictionary<string, string> replacements2 = new Dictionary<string, string>();
        // Seconds are padded here too, so 7 seconds gives "07s".
        replacements2.Add("second", secs.ToString("00"));

        return SALang.Tran(key2, replacements2, "[second]s");
    }

    public static string CreateDigitsTimeSpanString(TimeSpan timespan, bool convertDaysToHours, bool includeDaysDescriptor = false, bool showSeconds = true, bool forceDays = false, bool forceHours = false)
    {
        var days = timespan.Days;
        var hours = timespan.Hours;
        var minutes = timespan.Minutes;
        var seconds = timespan.Seconds;

        // A negative span shows as all zeros rather than as a fallback string.
        if (timespan.TotalMilliseconds < 0)
        {
            days = 0;
            hours = 0;
            minutes = 0;
            seconds = 0;
        }

        if (convertDaysToHours)
        {
            // Folds whole days into the hour count, so 1 day 3 h shows 27 in the hours field. The
            // check below then always picks a format whose fallback has no day field.
            hours += (days * 24);
        }

        string key = "dd-hh-mm-ss";
        string fallback = "[dd]:[hh]:[mm]:[ss]";

        // This first choice applies only when the day field is kept; the check further down can
        // replace it with a shorter format.
        if (includeDaysDescriptor)
        {
            if (showSeconds)
            {
                key = "dd-hh-mm-ss-day-descriptor";
                fallback = "[dd]d:[hh]:[mm]:[ss]";
            }
            else
            {
                key = "dd-hh-mm-day-descriptor";
                fallback = "[dd]d:[hh]:[mm]";
            }
        }
        else
        {
            if (showSeconds)
            {
                key = "dd-hh-mm-ss";
                fallback = "[dd]:[hh]:[mm]:[ss]";
            }
            else
            {
                key = "dd-hh-mm";
                fallback = "[dd]:[hh]:[mm]";
            }
        }

        // Days are dropped when folded into hours, or when zero without forceDays, and hours are
        // dropped the same way unless forceHours is set. These shorter formats show seconds
        // whatever showSeconds says. With defaults, 5 m 9 s gives "05:09"; forceHours gives
        // "00:05:09"; forceDays alone gives "00:00:05:09".
        if (convertDaysToHours || (days <= 0 && !forceDays))
        {
            if (hours <= 0 && !forceHours)
            {
                key = "mm-ss";
                fallback = "[mm]:[ss]";
            }
            else
            {
                key = "hh-mm-ss";
                fallback = "[hh]:[mm]:[ss]";
            }
        }

        Dictionary<string, string> replacements = new Dictionary<string, string>
            {
                { "hh", hours.ToString("00") },
                { "mm", minutes.ToString("00") },
                { "ss", seconds.ToString("00") }
            };

        // With the descriptor the day count is unpadded next to its "d", as in "3d:04:05:06";
        // otherwise it is padded, as in "03".
        if (includeDaysDescriptor)
        {
            replacements.Add("dd", days.ToString());
        }
        else
        {
            replacements.Add("dd", days.ToString("00"));
        }

        return SALang.Tran(key, replacements, fallback);
    }

    public static string CreateShortTimeSpanString(TimeSpan timespan, string fallbackString = "")
    {
        if (fallbackString != null && timespan.TotalMilliseconds < 0)
        {
            return fallbackString;
        }
            
        // TotalDays cast to int counts whole days, so 49 hours gives 2 and "2d"; only the single
        // largest nonzero unit is ever shown.
        int days = (int) timespan.TotalDays;

        if (days > 0)
        {
            string key = "day";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("day", days.ToString());

            return SALang.Tran(key, replacements, "[day]d");
        }

        // Hours, Minutes and Seconds are remainders below the next unit, so 1 h 59 m gives "1h".
        int hours = timespan.Hours;
        if (hours > 0)
        {
            string key = "hour";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("hour", hours.ToString());

            return SALang.Tran(key, replacements, "[hour]h");
        }

        int minutes = timespan.Minutes;
        if (minutes > 0)
        {
            string key = "minute";
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements.Add("minute", minutes.ToString());

            return SALang.Tran(key, replacements, "[minute]m");
        }

        string key2 = "second";
        Dictionary<string, string> replacements2 = new Dictionary<string, string>();
        replacements2.Add("second", Mathf.Max(0, timespan.Seconds).ToString());

        return SALang.Tran(key2, replacements2, "[second]s");
    }

    public static long MinutesToMillis(int minutes)
    {
        // Widening to long before multiplying keeps large minute counts out of int overflow; 5
        // minutes gives 300000.
        return (long)minutes * 1000 * 60; 
    }

    public static long DaysToMillis(int days)
    {
        // One day gives 86400 seconds and then 86,400,000 milliseconds.
        long seconds = days * 24 * 60 * 60;
        return seconds * 1000L;
    }

    public static DateTime UnixMsToDateTime(long unixTimeStampInMS)
    {
        // Same conversion as UnixTimeStampToDateTime; the method below matches
        // DateTimeToUnixMSTimestamp.
        return epoch.AddMilliseconds(unixTimeStampInMS);
    }

    public static long DateTimeToUnixMs(DateTime dateTime)
    {
        var timeSpan = (dateTime - epoch);
        return (long)timeSpan.TotalMilliseconds;
    }
}
