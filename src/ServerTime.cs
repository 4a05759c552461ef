/*
 * Keeps the millisecond offset between the server clock and the local UTC clock in a lazily
 * created shared instance, and converts times between the two. SetCurrentTime must run with a
 * server timestamp before the offset means anything. Until then the offset is zero and server time
 * equals local UTC. A debug offset set through AddDebugMinutes is added on top in every
 * conversion.
 */
using System;
using UnityEngine;

public class ServerTime
{
    private const string CH = "comms";

    private int debugOffsetMs;
    private static ServerTime instance;

    public ServerTime()
    {
        serverTimeMsOffset = 0;
    }

    public long serverTimeMsOffset { get; private set; }

    public static ServerTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ServerTime();
            }

            return instance;
        }
    }

    public void SetCurrentTime(long serverUnixtime)
    {
        long localTime = DateUtils.DateTimeToUnixMSTimestamp(DateTime.UtcNow);

        long previousOffset = serverTimeMsOffset;

        // This offset combined to the local time will result in a server timestamp
        serverTimeMsOffset = serverUnixtime - localTime;

        // Logs only when the new offset differs from the old one by more than a second, so small
        // drift between syncs stays quiet.
        if (Mathf.Abs(previousOffset - serverTimeMsOffset) > 1000)
        {
            Logger.InfoCh(CH, "Server current time set: ", DateUtils.UnixTimeStampToDateTime(serverUnixtime));
            Logger.LogCh(CH, "Local time: ", DateTime.UtcNow);
            Logger.InfoCh(CH, "serverTimeMsOffset:", serverTimeMsOffset);
            Logger.LogCh(CH, "Server time calculated locally: ", GetCurrentTime());
        }
    }

    // Gets the current time as ServerTime.
    public DateTime GetCurrentTime()
    {
        return LocalToServerTime(DateTime.UtcNow);
    }

    // Converts from Server time to local time.
    public DateTime ServerToLocalTime(long serverTime)
    {
        return DateUtils.UnixTimeStampToDateTime(serverTime).AddMilliseconds(-(serverTimeMsOffset + debugOffsetMs));
    }

    // Converts from local time to Server time.
    public DateTime LocalToServerTime(DateTime localTime)
    {
        return localTime.AddMilliseconds(serverTimeMsOffset + debugOffsetMs);
    }

    // Converts from server time to local time.
    public DateTime ServerToLocalTime(DateTime serverTime)
    {
        return serverTime.AddMilliseconds(-(serverTimeMsOffset + debugOffsetMs));
    }

    public long GetCurrentTimeLong()
    {
        return DateUtils.DateTimeToUnixMSTimestamp(GetCurrentTime());
    }

    public void AddDebugMinutes(int amount)
    {
        // Adds up across calls; a negative amount moves the reported time back.
        debugOffsetMs += (amount * 60 * 1000);
    }

    public static DateTime Now { get { return Instance.GetCurrentTime(); } }

    public static long NowMs { get { return Instance.GetCurrentTimeLong(); } }
}
