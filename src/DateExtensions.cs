/*
 * Lets a long timestamp or a DateTime be converted with extension-method syntax; each method only
 * forwards its argument to DateUtils.
 */
using System;

/// <summary>Extension forms of the DateUtils Unix-time conversions.</summary>
public static class DateExtensions
{
    public static DateTime UnixTimeStampToDateTime(this long unixTimeStampInMS)
    {
        return DateUtils.UnixTimeStampToDateTime(unixTimeStampInMS);
    }

    public static int DateTimeToUnixMSTimestampSeconds(this DateTime dateTime)
    {
        return DateUtils.DateTimeToUnixMSTimestampSeconds(dateTime);
    }
}
