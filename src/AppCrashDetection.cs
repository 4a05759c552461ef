/*
 * Detects an earlier run that ended without being marked as paused or quit. It relies on a screen
 * timestamp and a screen name stored in DeviceSettings: marking a screen or resuming writes the
 * current time, while pausing or quitting resets it to zero. InitAndDetect runs once at startup
 * and treats a leftover nonzero timestamp as a crash. It then logs the crash to the server and
 * holds an analytics payload until FlushAnalyticReport sends it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppCrashDetection
{
	private static bool hasInit = false;
	private static Dictionary<string, string> analyticReport;
	
	public static void InitAndDetect()
	{
		if (hasInit) return;
		hasInit = true;

		var appStartedMarker = GetAppStartedMarker();
		
		// A value above zero means the last run never reached MarkAppPausedOrEnded, so it is
		// treated as a crash.
		if (appStartedMarker > 0)
		{
			// Any exception while reading settings or reporting is swallowed, so startup still
			// reaches MarkAppScreen below.
			try
			{
				// Read before MarkAppPausedOrEnded runs, because that call nulls the stored screen
				// name.
				var lastScreen = DeviceSettings.SessionLastScreen;
				MarkAppPausedOrEnded();
				var utcNow = DateTime.UtcNow;
				var time = utcNow - DateUtils.UnixTimeStampToDateTime(appStartedMarker);
				var seconds = (int)time.TotalSeconds;
				const int defaultErrorCode = 55;
				var timeSince = ("" + seconds);
				var crashMessage = "Crash detected! Session was from " + timeSince + " seconds ago.";
				
				// Markers older than 1200 seconds (20 minutes) are only logged as a warning, and
				// no report is built.
				if (seconds > 20 * 60)
				{
					Logger.WarnCh("UI", crashMessage + " - IGNORED.");
				}
				else if (UnityEngine.Application.isEditor)
				{
					Logger.Debug(crashMessage);
				}
				else
				{
					var serverLogParams = new Dictionary<string, string>
					{
						{"errorCode", defaultErrorCode.ToString()}, 
						{"sessionSince", timeSince}
					};
					
					// Kept in a static field instead of being sent now; FlushAnalyticReport tracks
					// it later and clears it.
					analyticReport = new Dictionary<string, string>
					{
						{"prf_timing", timeSince},
					};

					var cinta = DeviceSettings.AuthCinta;
					if (!string.IsNullOrEmpty(cinta))
					{
						serverLogParams["cinta"] = cinta;
						analyticReport["Cinta"] = cinta;
					}

					if (!string.IsNullOrEmpty(lastScreen))
					{
						serverLogParams["crashedScreen"] = lastScreen;
						analyticReport["app_funnel_page"] = lastScreen;
					}

					LogstashLogger.Instance.ReportLog(crashMessage, serverLogParams);
				}
			}
			catch (Exception)
			{ }
		}
		else
		{
			Logger.InfoCh("UI", "No previous crash detected");
		}
		
		// Starts a fresh marker for this run, so a crash from here on is detected at the next
		// launch.
		MarkAppScreen("init");
	}

	public static void FlushAnalyticReport()
	{
		if (analyticReport != null)
		{
			Analytics.TrackEvent("app.crash", analyticReport);
			// Cleared so that repeated flushes send the event only once.
			analyticReport = null;
		}
	}

	private static long GetAppStartedMarker()
	{
		return DeviceSettings.SessionScreenTimestamp;
	}

	public static void MarkAppScreen(string screenName)
	{
		DeviceSettings.SessionLastScreen = screenName;
		RefreshScreenTime();
		Logger.InfoCh("UI", "MarkAppScreen " + screenName);
	}

	private static void RefreshScreenTime()
	{
		DeviceSettings.SessionScreenTimestamp = DateUtils.DateTimeToUnixMSTimestamp(DateTime.UtcNow);
		// Saved at once so the marker survives an abrupt end of the process.
		PlayerPrefs.Save();
	}

	public static void MarkAppResumed()
	{
		RefreshScreenTime();
		Logger.InfoCh("UI", "MarkAppResumed");
	}

	public static void MarkAppPaused()
	{
		MarkAppPausedOrEnded();
		Logger.InfoCh("UI", "MarkAppPaused");
	}

	public static void MarkAppEnded()
	{
		MarkAppPausedOrEnded();
		Logger.InfoCh("UI", "MarkAppEnded");
	}

	private static void MarkAppPausedOrEnded()
	{
		DeviceSettings.SessionScreenTimestamp = 0;
		DeviceSettings.SessionLastScreen = null;
		PlayerPrefs.Save();
	}
}
