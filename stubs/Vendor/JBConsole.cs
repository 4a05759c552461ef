// Stand-in for the JBConsole in-game debug console (JBConsole, JBLogger, JBCEmail, JBCVisibleOnPress,
// JBPasswordEntry): plain replacement that draws nothing. The console keeps its menu entries by path;
// Choose(path) runs an entry's callback as picking it on screen would. While the console is visible each
// entry is a clickable object under it (JBConsole/Menu/Info, JBConsole/Menu/dev/Tutorial; JBConsole/Close
// hides it). JBCVisibleOnPress shows it on its press pattern: the four screen corners pressed in turn,
// clockwise from the top left. The logger keeps the logs.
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
                ShowEntries();
                OnVisiblityChanged?.Invoke();
            }
        }
    }

    /// <summary>While visible: a clickable object for each menu entry (by its path) and a Close button.</summary>
    private void ShowEntries()
    {
        var old = transform.Find("Menu");
        if (old != null) Destroy(old.gameObject);
        var close = transform.Find("Close");
        if (close != null) Destroy(close.gameObject);
        if (!visible) return;
        var menu = new GameObject("Menu");
        menu.transform.parent = transform;
        foreach (var path in Menu.Keys)
        {
            Transform parent = menu.transform;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                var folder = parent.Find(parts[i]);
                if (folder == null)
                {
                    folder = new GameObject(parts[i]).transform;
                    folder.parent = parent;
                }
                parent = folder;
            }
            var entry = new GameObject(parts[parts.Length - 1]);
            entry.transform.parent = parent;
            entry.AddComponent<BoxCollider>();
            entry.AddComponent<JBConsoleEntry>().Path = path;
        }
        var closeButton = new GameObject("Close");
        closeButton.transform.parent = transform;
        closeButton.AddComponent<BoxCollider>();
        closeButton.AddComponent<JBConsoleEntry>();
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

/// <summary>A console entry on screen: clicking it runs the menu entry at Path, or hides the console when it has none.</summary>
public class JBConsoleEntry : MonoBehaviour
{
    public string Path;

    private void OnClick()
    {
        if (string.IsNullOrEmpty(Path)) JBConsole.instance.Visible = false;
        else JBConsole.Choose(Path);
    }
}

/// <summary>
/// Console plugin that shows the console on a press pattern: the four corners of the screen pressed one
/// after another, clockwise from the top left (top left, top right, bottom right, bottom left); a press
/// anywhere else starts the pattern over.
/// </summary>
public class JBCVisibleOnPress : MonoBehaviour
{
    public static bool Registered { get; private set; }

    /// <summary>How near a corner a press counts, as a share of the screen's smaller side.</summary>
    private const float Corner = 0.1f;
    private int matched;

    public static void RegisterToConsole()
    {
        Registered = true;
        if (JBConsole.instance && !JBConsole.instance.GetComponent<JBCVisibleOnPress>())
        {
            JBConsole.instance.gameObject.AddComponent<JBCVisibleOnPress>();
        }
    }

    private void Update()
    {
        if (!Input.GetMouseButtonDown(0)) return;
        float w = Screen.width, h = Screen.height, reach = Mathf.Min(w, h) * Corner;
        var corners = new[] { new Vector2(0, h), new Vector2(w, h), new Vector2(w, 0), new Vector2(0, 0) };
        Vector2 at = Input.mousePosition;
        if (Vector2.Distance(at, corners[matched]) <= reach) matched++;
        else matched = Vector2.Distance(at, corners[0]) <= reach ? 1 : 0;
        if (matched == corners.Length)
        {
            matched = 0;
            JBConsole.instance.Visible = true;
        }
    }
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
