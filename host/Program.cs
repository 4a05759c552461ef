// The host example: it plays Unity's part and no more. It sets the data and Resources folders
// (arguments: [--offline|--online] [data folder] [Resources folder]; the flag sets the game's own
// stored setting DeviceSettings.MockedComms before the boot scene loads), registers the
// one scene that the game loads by name (every other view is made at run time), loads the boot scene "Main" (a GameObject carrying Main) and
// runs frames on the engine stand-in until Application.Quit. Input comes from standard input, a
// command a line: click <path>, type <path> <text>, frames <n>, build <building id>, show, quit.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        bool offline = args.Contains("--offline"), online = args.Contains("--online");
        args = args.Where(a => a != "--offline" && a != "--online").ToArray();
        EngineHost.DataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
        EngineHost.ResourcesPath = args.Length > 1 ? args[1] : FindResources();
        if (offline || online)
        {
            DeviceSettings.MockedComms = offline;
        }
        // No asset bundles ship with this build and there is no bundle host: every asset comes from Resources.
        AppConfig.ASSET_BUNDLES = false;
        // Nothing leaves this machine: Main goes online whenever MockedComms is off, to the "local"
        // environment (the game-server stand-in, stubs/GameServer) at 127.0.0.1; error reports too.
        EnvironmentPrefs.environment = EnvironmentPrefs.FIRST_ENVIRONMENT;
        AppConfig.envConfigs[EnvironmentPrefs.FIRST_ENVIRONMENT].networkConfig.host = "127.0.0.1";
        LogstashLogger.Instance.ServerHostname = "127.0.0.1";
        realTime = !DeviceSettings.MockedComms;
        EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
        EngineHost.LoadScene("Main");
        Run(30);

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
                    Run(2);
                    break;
                case "type":
                    var input = Find(words, 3);
                    var field = input != null ? input.GetComponent<UIInput>() : null;
                    if (field != null) field.Type(words[2]); else if (input != null) Console.WriteLine("no input at " + words[1]);
                    Run(2);
                    break;
                case "frames":
                    Run(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "build":
                    if (words.Length > 1) Build(words[1]); else Console.WriteLine("usage: build <building id>");
                    Run(2);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    EngineHost.SendApplicationQuit();
                    return 0;
                default:
                    Console.WriteLine("commands: click <path>, type <path> <text>, frames <n>, build <building id>, show, quit");
                    break;
            }
        }
        EngineHost.SendApplicationQuit();
        return 0;
    }

    static bool realTime;

    /// <summary>Runs frames; online each takes real time (FrameDeltaTime), so the server's replies arrive between them.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame();
            if (realTime) Thread.Sleep((int)(EngineHost.FrameDeltaTime * 1000));
        }
        if (EngineHost.QuitRequested) EngineHost.SendApplicationQuit();
    }

    /// <summary>Places a building as the shop does (a free spot near the view's centre) and commits it in the world editor, which buys it (StartBuildingCommand).</summary>
    static void Build(string id)
    {
        var template = Config.Shared.GetBuildingById(id);
        var world = TileWorld.Primary;
        if (template == null || world == null || world.Editor == null || !WorldView.Current)
        {
            Console.WriteLine("cannot build " + id + " here");
            return;
        }
        var tile = TileWorldUtils.FindFreeSpaceToFit(world, WorldView.Current.GetGroundPointFromScreenCenter(), template, null);
        world.Editor.StartPlacement(template, tile);
        world.Editor.CommitEditMode();
    }

    /// <summary>The game's src/Resources, found upwards from the host's build folder, else from its source folder.</summary>
    static string FindResources([CallerFilePath] string source = "")
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "src", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
        return Path.Combine(EngineHost.DataPath, "data", "Resources");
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
