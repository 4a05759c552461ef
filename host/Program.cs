// The host example: it plays Unity's part and no more. It sets the data and Resources folders
// (arguments: [--offline|--online] [data folder] [Resources folder]; the flag sets the game's own
// stored setting DeviceSettings.MockedComms before the boot scene loads), registers the
// one scene that the game loads by name (every other view is made at run time), loads the boot scene "Main" (a GameObject carrying Main) and
// runs frames on the engine stand-in until Application.Quit. Input comes from standard input, a
// command a line: click <path>, type <path> <text>, tap <x> <y>, drag <path> <x> <y>, frames <n>,
// show, quit. A path may hold spaces. Clicking a world object (under the world view, not under a
// UI root) or tapping is a touch on the engine's Input at a screen point, which the game's own
// touch code reads.
using System;
using System.Globalization;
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
        // Error reports go to 127.0.0.1 too, set before anything reads the game's config: that starts the app, whose
        // crash detection may report at once.
        LogstashLogger.Instance.ServerHostname = "127.0.0.1";
        // LOG_ENDPOINT_PORT points them at a log-endpoint stand-in on that port (the game-server stand-in's --log-port).
        if (int.TryParse(Environment.GetEnvironmentVariable("LOG_ENDPOINT_PORT"), out int logPort))
        {
            LogstashLogger.Instance.ServerPort = logPort;
        }
        if (offline || online)
        {
            DeviceSettings.MockedComms = offline;
        }
        // No asset bundles ship with this build: every asset comes from Resources, unless BUNDLE_HOST names a bundle-host
        // stand-in on this machine (127.0.0.1:PORT, the game-server stand-in's --bundle-port), which then answers for the
        // game's bundle host (BundleLoader.S3_ASSETS_ROOT) and the game loads its bundles.
        string bundleHost = Environment.GetEnvironmentVariable("BUNDLE_HOST");
        AppConfig.ASSET_BUNDLES = !string.IsNullOrEmpty(bundleHost);
        if (AppConfig.ASSET_BUNDLES) WWW.Hosts[new Uri(BundleLoader.S3_ASSETS_ROOT).Host] = bundleHost;
        // Nothing leaves this machine: Main goes online whenever MockedComms is off, to the "local"
        // environment (the game-server stand-in, stubs/GameServer) at 127.0.0.1.
        EnvironmentPrefs.environment = EnvironmentPrefs.FIRST_ENVIRONMENT;
        AppConfig.envConfigs[EnvironmentPrefs.FIRST_ENVIRONMENT].networkConfig.host = "127.0.0.1";
        // GAME_SERVER_PORT points it at a server stand-in started on another port (its first argument).
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int port))
        {
            AppConfig.envConfigs[EnvironmentPrefs.FIRST_ENVIRONMENT].networkConfig.port = port;
        }
        EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
        EngineHost.LoadScene("Main");
        Run(30);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    var clicked = Find(rest);
                    if (clicked != null && IsWorldObject(clicked)) Tap(ScreenPointOf(clicked));
                    else if (clicked != null) UICamera.Click(clicked);
                    Run(2);
                    break;
                case "type":
                    Type(rest);
                    Run(2);
                    break;
                case "frames":
                    Run(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "tap":
                    var at = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (at.Length == 2 && float.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        && float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                        Tap(new Vector3(x, y, 0f));
                    else Console.WriteLine("usage: tap <x> <y>");
                    Run(2);
                    break;
                case "drag":
                    Drag(rest);
                    Run(2);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    EngineHost.SendApplicationQuit();
                    return 0;
                default:
                    Console.WriteLine("commands: click <path>, type <path> <text>, tap <x> <y>, drag <path> <x> <y>, frames <n>, show, quit");
                    break;
            }
        }
        EngineHost.SendApplicationQuit();
        return 0;
    }

    /// <summary>Runs frames, each taking real time (FrameDeltaTime): the server's replies arrive between them, and
    /// building work, which the game times by the clock, runs as the frames' time passes.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame();
            Thread.Sleep((int)(EngineHost.FrameDeltaTime * 1000));
        }
        if (EngineHost.QuitRequested) EngineHost.SendApplicationQuit();
    }

    /// <summary>Seconds a touch is held before dragging, past WorldEditorUI's hold delay (0.5 s) that starts moving a building.</summary>
    const float HoldSeconds = 0.6f;

    /// <summary>Puts the finger down at the screen point; as Unity's UICamera, the hovered object becomes the widget under it, or none.</summary>
    static void Press(Vector3 point)
    {
        UICamera.hoveredObject = UICamera.Raycast(point) ? UICamera.hoveredObject : null;
        Input.Press(point);
    }

    /// <summary>A touch at the screen point: press, a few frames, release.</summary>
    static void Tap(Vector3 point)
    {
        Press(point);
        Run(3);
        Input.Release();
    }

    /// <summary>Presses on a world object, holds it until the world editor moves it, moves the finger in steps to the screen point x y and releases.</summary>
    static void Drag(string rest)
    {
        int last = rest.LastIndexOf(' '), middle = last > 0 ? rest.LastIndexOf(' ', last - 1) : -1;
        if (middle <= 0 || !float.TryParse(rest.Substring(middle + 1, last - middle - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Console.WriteLine("usage: drag <path> <x> <y>");
            return;
        }
        var dragged = Find(rest.Substring(0, middle).Trim());
        if (dragged == null) return;
        if (!IsWorldObject(dragged))
        {
            // A UI object (a squad button): pressed there, then the finger lifts over the screen point.
            Vector3 point = new Vector3(x, y, 0f);
            UICamera.Press(dragged, true);
            Press(point);
            Run(3);
            UICamera.Press(dragged, false);
            Input.Release();
            Run(2);
            return;
        }
        Vector3 from = ScreenPointOf(dragged), to = new Vector3(x, y, 0f);
        Press(from);
        Run((int)Math.Ceiling(HoldSeconds / EngineHost.FrameDeltaTime));
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            Input.Move(Vector3.Lerp(from, to, (float)i / steps));
            Run(1);
        }
        Input.Release();
    }

    /// <summary>Types the text into the input at the longest prefix of the line that names an active object.</summary>
    static void Type(string rest)
    {
        for (int end = rest.LastIndexOf(' '); end > 0; end = rest.LastIndexOf(' ', end - 1))
        {
            var input = GameObject.Find(rest.Substring(0, end).TrimEnd());
            if (input == null) continue;
            var field = input.GetComponent<UIInput>();
            if (field != null) field.Type(rest.Substring(end + 1)); else Console.WriteLine("no input at " + rest.Substring(0, end).TrimEnd());
            return;
        }
        Console.WriteLine(rest.Contains(' ') ? "no active object at the start of " + rest : "usage: type <path> <text>");
    }

    /// <summary>An object of the world view (not of a UI root), touched through the world camera.</summary>
    static bool IsWorldObject(GameObject go)
    {
        return WorldView.Current && go.transform.IsChildOf(WorldView.Current.transform) && go.GetComponentInParent<UIRoot>() == null;
    }

    /// <summary>
    /// The object's screen point through the world camera: an entity's view position, or its centre
    /// tile when that point does not map back into the entity's footprint.
    /// </summary>
    static Vector3 ScreenPointOf(GameObject go)
    {
        var view = WorldView.Current;
        var entityView = go.GetComponent<EntityView>();
        var entity = entityView != null ? entityView.Entity : null;
        Vector3 point = view.Camera.theCamera.WorldToScreenPoint(entity != null ? entity.ViewPosition : go.transform.position);
        if (entity == null) return point;
        Vector3 ground = view.GetGroundPointFromScreen(point);
        if (entity.Position.IsTileWithinBounds(Mathf.FloorToInt(ground.x), Mathf.FloorToInt(ground.y))) return point;
        Vector3 center = entity.CenterPosition;
        return view.Camera.theCamera.WorldToScreenPoint(TileViewUtils.ModelToView(new Vector3(Mathf.Floor(center.x) + 0.5f, Mathf.Floor(center.y) + 0.5f, 0f)));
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

    static GameObject Find(string path)
    {
        if (path.Length == 0)
        {
            Console.WriteLine("usage: click <path>");
            return null;
        }
        // "path#2" is the second active object at that path (rows made from one template share a name).
        int hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth) && nth > 0)
        {
            var same = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.activeInHierarchy && PathOf(g.transform) == path.Substring(0, hash)).ToArray();
            if (nth <= same.Length) return same[nth - 1];
        }
        // A path may also be the start of one (an entity's name ends with its hash: "TileWorld(Clone)/Entities/[gold-mine:3").
        var found = GameObject.Find(path) ?? UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.activeInHierarchy && PathOf(g.transform).StartsWith(path));
        if (found == null) Console.WriteLine("no active object at " + path);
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
        var editor = TileWorld.Primary != null ? TileWorld.Primary.Editor : null;
        if (editor != null)
            Console.WriteLine("selected: " + string.Join(", ", editor.Selections.Select(s => s.Entity + Work(s.Entity.Building))) + (editor.EditMode ? " (edit mode)" : ""));
    }

    /// <summary>A building's work as its view shows it: what it becomes, how far along and the time left.</summary>
    static string Work(EntityBuilding building)
    {
        if (building == null || !building.WorkInProgress) return "";
        string target = building.UpgradeTarget != null ? building.UpgradeTarget.id : "removed";
        return " (work: " + target + " " + (int)(building.GetWorkProgress() * 100) + "%, " + (int)building.GetTimeRemainingToFinish().TotalSeconds + " s left)";
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
