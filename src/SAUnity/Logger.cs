/*
 * Logs messages to the console and to a set of Loggable sinks. Each public call goes through
 * Dispatch, which prints to the console when the level is at least ConsoleLevel. It then hands the
 * message to every sink, whatever the level. Init sets the sinks, and ListenForUnityLogs routes
 * Unity's own log lines into them as well. CreateErrorHash turns an error text into a numeric
 * code.
 */
using System;
using System.Text;
using UnityEngine;

namespace SAUnity
{
    /// <summary>
    /// The game's logger: each call goes to every registered Loggable and, at or above ConsoleLevel,
    /// to the console. Channels are plain strings (see LogChannels); error codes of -1 mean "none given".
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// The declaration order is the severity order that Dispatch compares against ConsoleLevel.
        /// None comes after Error and no call here logs at None, so setting ConsoleLevel to None
        /// turns console output off.
        /// </summary>
        public enum Level { Debug, Log, Info, Warn, Error, None }

        /// <summary>The channel names, as Logger.Ch.Comms.</summary>
        public class Ch : LogChannels
        {
        }

        public static bool Enabled = true;
        public static Level ConsoleLevel = Level.Info;
        /// <summary>While true, Unity's own log lines are passed on to the loggers.</summary>
        public static bool UnityLogsToLogger = true;

        /// <summary>
        /// Starts empty so that logging before Init reaches only the console.
        /// </summary>
        private static Loggable[] loggers = new Loggable[0];
        private static Application.LogCallback unityHandler;
        /// <summary>
        /// Set while Unity lines are being handed to the sinks, so that a sink writing to Unity's
        /// log does not loop back into itself.
        /// </summary>
        private static bool forwarding;

        public static void Init(Loggable[] newLoggers)
        {
            // Replaces any earlier sinks. A null array becomes an empty one, so Dispatch can
            // always iterate.
            loggers = newLoggers ?? new Loggable[0];
            foreach (var logger in loggers)
            {
                logger.Init();
            }
        }

        /// <summary>Hooks Unity's log output: lines go to the loggers (while UnityLogsToLogger), then to handler.</summary>
        public static void ListenForUnityLogs(Application.LogCallback handler)
        {
            unityHandler = handler;
            Application.RegisterLogCallback(OnUnityLog);
        }

        /// <summary>
        /// Unity's lines reach the sinks only through their instance methods, never through
        /// Dispatch, so they skip the console copy and ConsoleLevel.
        /// </summary>
        private static void OnUnityLog(string logString, string stackTrace, LogType type)
        {
            if (UnityLogsToLogger && !forwarding)
            {
                var text = CreateUnityLogString(logString, stackTrace, type);
                forwarding = true;
                try
                {
                    foreach (var logger in loggers)
                    {
                        // Only plain LogType.Log lines go out as log entries. Warnings, errors,
                        // exceptions and asserts all go out as warnings on the "unity" channel.
                        if (type == LogType.Log) logger.LogCh("unity", text);
                        else logger.WarnCh("unity", text);
                    }
                }
                finally
                {
                    forwarding = false;
                }
            }
            // The caller's handler runs even when forwarding is off or is skipped for a re-entrant
            // line.
            if (unityHandler != null)
            {
                unityHandler(logString, stackTrace, type);
            }
        }

        public static string CreateUnityLogString(string logString, string stackTrace, LogType type)
        {
            // Plain log lines never carry their stack trace; other types append it on a new line
            // when one is present.
            if (type == LogType.Log || string.IsNullOrEmpty(stackTrace))
            {
                return "[" + type + "] " + logString;
            }
            return "[" + type + "] " + logString + "\n" + stackTrace;
        }

        /// <summary>A stable code for an error text, from 900000000 up, so hashed codes stand apart from assigned ones.</summary>
        public static int CreateErrorHash(string message)
        {
            // FNV-1a over the characters. The uint arithmetic wraps on overflow, and the result
            // modulo 100000000 keeps codes between 900000000 and 999999999.
            uint hash = 2166136261;
            foreach (char c in message ?? string.Empty)
            {
                if (char.IsDigit(c))
                {
                    // For example, "Timeout after 30 s" and "Timeout after 45 s" hash to the same
                    // code.
                    continue; // numbers vary between otherwise identical errors
                }
                hash = (hash ^ c) * 16777619;
            }
            return 900000000 + (int)(hash % 100000000);
        }

        public static void Log(params object[] objects) { Dispatch(Level.Log, null, -1, objects); }
        public static void Debug(params object[] objects) { Dispatch(Level.Debug, null, -1, objects); }
        public static void Info(params object[] objects) { Dispatch(Level.Info, null, -1, objects); }
        public static void Warn(params object[] objects) { Dispatch(Level.Warn, null, -1, objects); }
        public static void Error(int errorCode, params object[] objects) { Dispatch(Level.Error, null, errorCode, objects); }
        public static void Error(params object[] objects) { Dispatch(Level.Error, null, -1, objects); }
        public static void LogCh(string channel, params object[] objects) { Dispatch(Level.Log, channel, -1, objects); }
        public static void DebugCh(string channel, params object[] objects) { Dispatch(Level.Debug, channel, -1, objects); }
        public static void InfoCh(string channel, params object[] objects) { Dispatch(Level.Info, channel, -1, objects); }
        public static void WarnCh(string channel, params object[] objects) { Dispatch(Level.Warn, channel, -1, objects); }
        public static void ErrorCh(string channel, int errorCode, params object[] objects) { Dispatch(Level.Error, channel, errorCode, objects); }
        public static void ErrorCh(string channel, params object[] objects) { Dispatch(Level.Error, channel, -1, objects); }

        private static void Dispatch(Level level, string channel, int errorCode, object[] objects)
        {
            if (!Enabled)
            {
                return;
            }
            // A null params array becomes one null item, so WriteConsole prints a single empty
            // value instead of throwing.
            objects = objects ?? new object[] { null };
            // With the default Info level, Debug and Log calls skip the console but still reach
            // every sink.
            if (level >= ConsoleLevel)
            {
                WriteConsole(level, channel, errorCode, objects);
            }
            foreach (var logger in loggers)
            {
                try
                {
                    switch (level)
                    {
                        case Level.Debug: if (channel == null) logger.Debug(objects); else logger.DebugCh(channel, objects); break;
                        case Level.Log: if (channel == null) logger.Log(objects); else logger.LogCh(channel, objects); break;
                        case Level.Info: if (channel == null) logger.Info(objects); else logger.InfoCh(channel, objects); break;
                        case Level.Warn: if (channel == null) logger.Warn(objects); else logger.WarnCh(channel, objects); break;
                        // Error is the only other level Dispatch receives, so the default case
                        // carries the error code.
                        default: if (channel == null) logger.Error(errorCode, objects); else logger.ErrorCh(channel, errorCode, objects); break;
                    }
                }
                catch (Exception e)
                {
                    // Catching here means one failing sink does not stop the others. The failure
                    // goes to stderr rather than back through the logger.
                    Console.Error.WriteLine("Logger: " + logger + " failed: " + e.Message);
                }
            }
        }

        private static void WriteConsole(Level level, string channel, int errorCode, object[] objects)
        {
            var line = new StringBuilder();
            // A line reads as time with milliseconds, then level, then optional "[channel]", then
            // optional "#code", then the space-separated objects.
            line.Append(DateTime.Now.ToString("HH:mm:ss.fff")).Append(' ').Append(level.ToString().ToUpperInvariant());
            if (channel != null) line.Append(" [").Append(channel).Append(']');
            if (errorCode != -1) line.Append(" #").Append(errorCode);
            foreach (var o in objects)
            {
                line.Append(' ').Append(o);
            }
            // Warn and Error lines go to standard error; all other lines go to standard output.
            if (level >= Level.Warn) Console.Error.WriteLine(line); else Console.WriteLine(line);
        }
    }
}
