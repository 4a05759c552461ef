/*
 * Sets up client logging and the debug console. Init registers the console and logstash loggers
 * and routes Unity logs to ExtraUnityLogHandler, which turns non-ignored Unity errors and
 * exceptions into error incidents. StartConsole builds the hidden console once, with password,
 * visibility, bug-report email and debug menus. The prefix checks classify messages here and in
 * LogstashLogger.ErrorCh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.net;
using System.Text;

public class WolfLogging
{
	/// <summary>
	/// Held while the console is visible and null otherwise, so repeated visible events start only
	/// one transition.
	/// </summary>
	private static Transition.Lock transitionLock;
	#region Cycling Log Colors

	private static List<string> cycleColors = new List<string>()
	{"cyan", "lime", "magenta", "orange", "red"};

	#endregion

	public static void Init ()
	{
		var loggers = new Loggable[] {
			new JBConsoleLogger (),
			LogstashLogger.Instance
		};
		Logger.Init (loggers);

		Logger.ListenForUnityLogs (ExtraUnityLogHandler);
	}

	public static void StartConsole ()
	{
		// Only the first call builds the console; later calls do nothing while an instance exists.
		if (!JBConsole.instance) {
			JBConsole.Start (true);
			JBConsole.instance.Visible = false;
			JBLogger.instance.RecordStackTrace = false;
			
			// Passwords need to be registered first
			JBPasswordEntry.RegisterHashedToConsole ("CONSOLE_PASSWORD_HASH", string.Empty);
			JBConsole.instance.OnVisiblityChanged += HandleOnVisiblityChanged;
			// Then visibrules can be
			JBCVisibleOnPress.RegisterToConsole ();
			
			var email = JBCEmail.RegisterToConsole ("bugs@studio.example", "Insert Bug Name Here");
			email.Inverted = true;
			
			// Reports sent by email start with the device header from GetDeviceHeaderInfo.
			email.PostFormatter = PostFormatter;
			
			new DebugConsoleMenus ();
			new DebugKeyBindings ();
		}
	}

	/// <summary>
	/// Touch controls are off and a quick-load transition is shown while the console is visible;
	/// both are undone when it hides.
	/// </summary>
	private static void HandleOnVisiblityChanged ()
	{
		if (JBConsole.instance.Visible) {
			RootUI.Instance.TouchControlsEnabled = false;
			if (transitionLock == null) {
				transitionLock = Transition.Show (TransitionType.QuickLoad);
			}
		} else {
			RootUI.Instance.TouchControlsEnabled = true;
			if (transitionLock != null) {
				transitionLock.Release ();
				transitionLock = null;
			}
		}
	}

	private static string PostFormatter (string body)
	{
		var deviceHeaderInfo = GetDeviceHeaderInfo ();
		body = deviceHeaderInfo + "\n" + body;

		return body;
	}

	private static string GetDeviceHeaderInfo ()
	{
		var headerInfo = string.Empty;
		
		// A throw stops the header at that point; lines already added are kept and the failure
		// marker follows them.
		try {
			headerInfo += "Device Type: " + SystemInfo.deviceType + "\n";
			headerInfo += "Device Model: " + WolfDevice.Model + "\n";
			headerInfo += "Device Name: " + SystemInfo.deviceName + "\n";
			headerInfo += "Device OS: " + SystemInfo.operatingSystem + "\n";
			
			
			if (Session.Instance.Profile != null) {
				headerInfo += "Clide: " + Session.Instance.Profile.Clide + "\n";
			}
			
			headerInfo += "Environment: " + EnvironmentPrefs.environment + "\n";
			headerInfo += "App Version: " + AppConfig.Version + "\n";
			headerInfo += "CMS Version: " + Config.Shared.version + "\n";
			headerInfo += "*****";
		} catch (Exception) {
			headerInfo += "FAILED TO GET DEVICE INFO.\n";
		}
		
		return headerInfo;
	}

	private static void ExtraUnityLogHandler (string logString, string stackTrace, LogType type)
	{
		// Only errors and exceptions are reported; warnings and plain logs are ignored.
		if ((type == LogType.Error) || (type == LogType.Exception)) {
			if (!IsIgnoredError (logString)) {
				var reportedLog = Logger.CreateUnityLogString (logString, stackTrace, type);
				int errorHash = Logger.CreateErrorHash (reportedLog);
				// Until Config.Shared and Config.Globals exist the passable list cannot be read,
				// so every non-ignored error is thrown.
				if ((Config.Shared == null) || (Config.Globals == null) || !Config.Globals.passableUnityErrorCodes.Contains(errorHash)) {
					var incident = new ErrorIncident (errorHash, null, reportedLog);
					// The incident is not logged again as an error, since it came from a Unity
					// log.
					incident.LogAsError = false;
					incident.ReleatedToAppIntegrity = IsAppIntegrityError(logString);
					incident.ReleatedToWriteProblem = IsWriteError(logString);

					App.Instance.Errors.Throw (incident);
				}
			}
		}
	}

	public static bool IsIgnoredErrorCode (int errorCode)
	{
		// False until config with globals is loaded, so no code is ignored early on.
		return (Config.Shared?.globals != null) && Config.Shared.globals.ignoredErrorCodes.Contains(errorCode);
	}

	public static bool IsIgnoredError (string message)
	{
		// Matched by prefix only, so the text must begin with these words.
		return message.StartsWith("Stale touch detected")
			|| message.StartsWith("Closing file /");
	}
	
	/**
	 * Error means client might not have downloaded the app fully or storage may be corrupted
	 */ 
	public static bool IsAppIntegrityError (string message)
	{
		return message.StartsWith("Inflate Error:")
			|| message.StartsWith("InflateRead: Read Error")
			|| message.StartsWith("Unknown compression method")
			|| message.StartsWith("Failed to open file at path")
			|| message.StartsWith("Mismatched serialization")
			|| message.StartsWith("An invalid object handle was used");
	}

	public static bool IsWriteError (string message) 
	{
		return message.StartsWith ("IOException:") || message.StartsWith("UnauthorizedAccessException:");
	}

	public static bool IsHardwareError (string message)
	{
		return message.StartsWith ("[EGL] ");
	}

	#region Debug Unity Logs
	/// <summary>
	/// Each character gets the next color in turn, e.g. "abcdef" makes a cyan, b lime, c magenta, d
	/// orange, e red and f cyan again.
	/// </summary>
	public static void ColorDebugUnity (string text)
	{
		StringBuilder result = new StringBuilder();

		if (text != null)
		{
			for (int i = 0; i < text.Length; i++)
			{
				var color = cycleColors[i % cycleColors.Count];
				result.Append("<color=" + color + ">" + text[i] + "</color>");
			}
		}

		// A null text logs an empty line.
		Debug.Log(result.ToString());
	}
	#endregion
}
