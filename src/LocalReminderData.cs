using System;

/// <summary>One local notification to show on the device at a given time.</summary>
public class LocalReminderData
{
    public string title = string.Empty;
    public string subtitle = string.Empty;
    public string tickerText = string.Empty;
    public string bigTitle = string.Empty;
    public string iosText = string.Empty;
    public DateTime time;
}
