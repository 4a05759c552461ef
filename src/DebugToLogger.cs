/*
 * Forwards only debug-level messages to the Unity console; every other level is a no-op. DebugCh
 * joins the arguments with spaces, passes the last UnityEngine.Object argument as the log context,
 * and clears Logger.UnityLogsToLogger only around the Debug.Log call.
 */
using UnityEngine;
using System.Linq;
using System;

public class DebugToLogger : Loggable 
{
	public DebugToLogger() 
	{
	}

    public void Init() 
    {
	}
	
	public void Log(params object[] objects) 
    {
	}

    public void Debug(params object[] objects) 
    {
        DebugCh(null, objects);
	}
	
	public void Warn(params object[] objects) 
    {
	}

	public void Info(params object[] objects) 
    {
	}
	
	public void Error(int errorCode, params object[] objects) 
    {
	}

	public void LogCh(string channel, params object[] objects) 
    {
	}

    public void DebugCh(string channel, params object[] objects) 
    {
        if (!Session.IsHeadless) 
        {
            // Context is the last Object argument: for ("hit", enemyGo, "by", playerGo) playerGo
            // is passed, so selecting the log entry in the editor highlights that object.
            var last = objects.LastOrDefault(o => o is UnityEngine.Object);
            
            var message = string.Join(" ", Array.ConvertAll(objects, o => String.Empty + o));

			// The saved value is restored after the call, so the flag is false only while this one
			// message goes to Unity.
			var unityLogsToLoggerWas = Logger.UnityLogsToLogger;
			Logger.UnityLogsToLogger = false;
            if (last != null)
                UnityEngine.Debug.Log(message, (UnityEngine.Object) last);
            else
                UnityEngine.Debug.Log(message);
            Logger.UnityLogsToLogger = unityLogsToLoggerWas;
		}
	}

	public void InfoCh(string channel, params object[] objects) 
    {
	}

	public void WarnCh(string channel, params object[] objects) 
    {
	}

	public void ErrorCh(string channel, int errorCode, params object[] objects) 
    {
	}
}
