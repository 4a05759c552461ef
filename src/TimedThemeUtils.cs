using System.Collections.Generic;
using com.torvinex.wolf.liveconfig;

/// <summary>Which of the live config's timed themes are running now.</summary>
public static class TimedThemeUtils
{
    /// <summary>All themes of the live config, null when it isn't loaded.</summary>
    public static TimedTheme[] GetAllThemes()
    {
        var live = Config.LiveConfig;
        return live != null ? live.timedThemes : null;
    }

    public static bool IsThemeDateValid(TimedTheme theme, ulong now)
    {
        return theme != null && now >= theme.startTime && now <= theme.endTime;
    }

    /// <summary>Live themes (staging ones too for debug players) inside their time window.</summary>
    public static bool IsThemeActive(TimedTheme theme, ulong now, bool isDebug)
    {
        return theme != null && (theme.liveStatus == LiveStatus.Live || (isDebug && theme.liveStatus == LiveStatus.Staging)) && IsThemeDateValid(theme, now);
    }

    /// <summary>The ids of the themes active now, comma separated.</summary>
    public static string GetActiveThemeIds()
    {
        var ids = new List<string>();
        var themes = GetAllThemes();
        if (themes != null)
        {
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            bool debug = Session.HasInstance && Session.Instance.Profile != null && Session.Instance.Profile.IsDebug;
            foreach (var theme in themes)
            {
                if (IsThemeActive(theme, now, debug)) ids.Add(theme.id);
            }
        }
        return string.Join(",", ids);
    }

    /// <summary>Remembers the active themes on the device, so a change can be noticed at the next start.</summary>
    public static void SaveCurrentTimedThemes()
    {
        DeviceSettings.LastUsedTimedThemes = GetActiveThemeIds();
    }
}
