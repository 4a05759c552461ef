// The host example: it plays Unity's part and no more. It sets the data folder, registers the
// one scene that the game loads by name (every other view is made at run time), loads the boot scene "Main" (a GameObject carrying Main) and
// runs frames on the engine stand-in until Application.Quit. Input comes from standard input, a
// command a line: click <path>, type <path> <text>, frames <n>, show, quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        EngineHost.DataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
        EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
        EngineHost.LoadScene("Main");
        EngineHost.Run(30);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "click":
                    var clicked = Find(words, 2);
                    if (clicked != null) UICamera.Click(clicked);
                    EngineHost.Run(2);
                    break;
                case "type":
                    var input = Find(words, 3);
                    var field = input != null ? input.GetComponent<UIInput>() : null;
                    if (field != null) field.Type(words[2]); else if (input != null) Console.WriteLine("no input at " + words[1]);
                    EngineHost.Run(2);
                    break;
                case "frames":
                    EngineHost.Run(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    EngineHost.SendApplicationQuit();
                    return 0;
                default:
                    Console.WriteLine("commands: click <path>, type <path> <text>, frames <n>, show, quit");
                    break;
            }
        }
        EngineHost.SendApplicationQuit();
        return 0;
    }

    static GameObject Find(string[] words, int count)
    {
        if (words.Length < count)
        {
            Console.WriteLine("usage: " + words[0] + (count == 2 ? " <path>" : " <path> <text>"));
            return null;
        }
        var found = GameObject.Find(words[1]);
        if (found == null) Console.WriteLine("no active object at " + words[1]);
        return found;
    }

    /// <summary>Prints the active objects by path, with the text of their labels.</summary>
    static void Show()
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.activeInHierarchy))
        {
            var label = go.GetComponent<UILabel>();
            Console.WriteLine(PathOf(go.transform) + (label != null ? " \"" + label.text + "\"" : ""));
        }
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
