/*
 * Forwards every Loggable call to JBLogger.Log with a console level and a channel. Calls without a
 * channel pass null. Init does nothing, and error codes are not passed on.
 */
namespace com.torvinex.net
{
    /// <summary>Loggable that records every level into the in-game debug console (JBLogger), with its channel.</summary>
    public class JBConsoleLogger : Loggable
    {
        public void Init()
        {
        }

        /// <summary>
        /// A null array is replaced by one holding a single null entry, so a call such as
        /// Log((object[])null) still records one line.
        /// </summary>
        private static void Add(string channel, ConsoleLevel level, object[] objects)
        {
            JBLogger.Log(level, channel, objects ?? new object[] { null });
        }

        /// <summary>
        /// Log and Info both map to ConsoleLevel.Info and differ only in name.
        /// </summary>
        public void Log(params object[] objects) { Add(null, ConsoleLevel.Info, objects); }
        public void Debug(params object[] objects) { Add(null, ConsoleLevel.Debug, objects); }
        public void Warn(params object[] objects) { Add(null, ConsoleLevel.Warn, objects); }
        public void Info(params object[] objects) { Add(null, ConsoleLevel.Info, objects); }
        /// <summary>
        /// errorCode is dropped, and only the level and objects reach the console.
        /// </summary>
        public void Error(int errorCode, params object[] objects) { Add(null, ConsoleLevel.Error, objects); }
        public void LogCh(string channel, params object[] objects) { Add(channel, ConsoleLevel.Info, objects); }
        public void DebugCh(string channel, params object[] objects) { Add(channel, ConsoleLevel.Debug, objects); }
        public void InfoCh(string channel, params object[] objects) { Add(channel, ConsoleLevel.Info, objects); }
        public void WarnCh(string channel, params object[] objects) { Add(channel, ConsoleLevel.Warn, objects); }
        public void ErrorCh(string channel, int errorCode, params object[] objects) { Add(channel, ConsoleLevel.Error, objects); }
    }
}
