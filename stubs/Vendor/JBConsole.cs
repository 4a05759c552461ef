// Stand-in for the JBConsole in-game debug console (JBConsole, JBLogger, JBCEmail, JBCVisibleOnPress,
// JBPasswordEntry): plain replacement that draws nothing. The console keeps its menu entries by path;
// Choose(path) runs an entry's callback as picking it on screen would. The logger keeps the logs.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ConsoleLevel { Debug, Info, Warn, Error, Fatal }

public class ConsoleLog
{
    public DateTime Time;
    public ConsoleLevel level;
    public string channel;
    public string message;
    public string stackTrace;
}

public class JBLogger
{
    public static JBLogger instance { get; internal set; }

    public bool RecordStackTrace = true;
    public int MaxLogs = 500;
    public readonly List<ConsoleLog> Logs = new List<ConsoleLog>();

    public static void Log(ConsoleLevel level, string channel, params object[] objects)
    {
        var logger = instance ?? (instance = new JBLogger());
        var log = new ConsoleLog { Time = DateTime.Now, level = level, channel = channel, message = string.Join(" ", objects) };
        if (logger.RecordStackTrace)
        {
            log.stackTrace = Environment.StackTrace;
        }
        logger.Logs.Add(log);
        if (logger.Logs.Count > logger.MaxLogs)
        {
            logger.Logs.RemoveAt(0);
        }
    }

    public static void Debug(params object[] objects) { Log(ConsoleLevel.Debug, null, objects); }
    public static void Info(params object[] objects) { Log(ConsoleLevel.Info, null, objects); }
    public static void Warn(params object[] objects) { Log(ConsoleLevel.Warn, null, objects); }
    public static void Error(params object[] objects) { Log(ConsoleLevel.Error, null, objects); }
}

public class JBConsole : MonoBehaviour
{
    public static JBConsole instance { get; private set; }

    /// <summary>Menu callbacks by path ("dev/Tutorial").</summary>
    public static readonly Dictionary<string, Action> Menu = new Dictionary<string, Action>();

    private bool visible = true;
    public event Action OnVisiblityChanged;

    public bool Visible
    {
        get { return visible; }
        set
        {
            if (visible != value)
            {
                visible = value;
                OnVisiblityChanged?.Invoke();
            }
        }
    }

    public static JBConsole Start(bool visible = true)
    {
        if (!instance)
        {
            var go = new GameObject("JBConsole");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<JBConsole>();
            instance.visible = visible;
            if (JBLogger.instance == null)
            {
                JBLogger.instance = new JBLogger();
            }
        }
        return instance;
    }

    public static void AddMenu(string path, Action callback) { Menu[path] = callback; }
    public static void RemoveMenu(string path) { Menu.Remove(path); }

    /// <summary>Runs the entry at the path, as choosing it on screen would; false if there is none.</summary>
    public static bool Choose(string path)
    {
        if (!Menu.TryGetValue(path, out var callback))
        {
            return false;
        }
        callback?.Invoke();
        return true;
    }
}

/// <summary>Console plugin that shows the console on a press pattern; nothing to press here.</summary>
public static class JBCVisibleOnPress
{
    public static bool Registered { get; private set; }
    public static void RegisterToConsole() { Registered = true; }
}

/// <summary>Console plugin that e-mails the logs; keeps the address and subject, sends nothing.</summary>
public class JBCEmail
{
    public string Address;
    public string Subject;
    public bool Inverted;
    public Func<string, string> PostFormatter;

    public static JBCEmail RegisterToConsole(string address, string subject)
    {
        return new JBCEmail { Address = address, Subject = subject };
    }
}

/// <summary>Console plugin that asks for a password before the console opens.</summary>
public static class JBPasswordEntry
{
    public static string Hash { get; private set; }
    public static void RegisterHashedToConsole(string hash, string salt) { Hash = hash; }
}
