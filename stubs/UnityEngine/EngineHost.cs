// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// EngineHost is not Unity API: it is the frame loop that a host program or a test drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: scenes, frames, application events.</summary>
    public static class EngineHost
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        internal static int building;
        internal static bool inEndOfFrame;
        static string pendingLevel;
        static AsyncOperation pendingOp;

        internal sealed class PendingInvoke { public MonoBehaviour owner; public string method; public float due, rate; }

        /// <summary>Root of the player's files: persistent/, cache/ and data/ (with Resources/ and StreamingAssets/) lie under it.</summary>
        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        static string resourcesPath;
        /// <summary>Folder that Resources.Load reads; DataPath/data/Resources unless set.</summary>
        public static string ResourcesPath
        {
            get => resourcesPath ?? Path.Combine(DataPath, "data", "Resources");
            set => resourcesPath = value;
        }
        /// <summary>Game time that each frame advances (before timeScale).</summary>
        public static float FrameDeltaTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        public static string LoadedScene { get; private set; } = "";
        internal static int LoadedSceneIndex => sceneOrder.IndexOf(LoadedScene);
        internal static bool IsLoading => pendingLevel != null;

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

        /// <summary>Replaces the scene's objects (DontDestroyOnLoad ones stay) with the named scene, at once.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in GameObject.All.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad && !go.asset) go.DestroyNow();
            List<GameObject> existing = GameObject.All.ToList();
            building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            bool first = LoadedScene == "";
            LoadedScene = name;
            Time.levelLoadTime = Time.time;
            var created = GameObject.All.Except(existing).Where(g => g.transform.parentT == null && !g.destroyed).ToArray();
            foreach (GameObject go in created) go.Activate();
            if (first) return;
            int index = LoadedSceneIndex;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live) mb.Message("OnLevelWasLoaded", index, true);
        }

        internal static void RequestLevel(string name, AsyncOperation op = null)
        {
            pendingLevel = name;
            pendingOp = op;
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        /// <summary>Runs one frame: pending level, Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, end of frame.</summary>
        public static void RunFrame()
        {
            Time.Advance(FrameDeltaTime);
            if (pendingLevel != null)
            {
                string level = pendingLevel; AsyncOperation op = pendingOp;
                pendingLevel = null; pendingOp = null;
                LoadScene(level);
                if (op != null) op.done = true;
            }
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whatever fixedDeltaTime or timeScale
            // is. Unity runs it as many times as whole fixed steps fit into the elapsed game time,
            // and not at all while timeScale is 0.
            Each("FixedUpdate");
            Each("Update");
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (!inv.owner.gameObject.activeInHierarchy) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                inv.owner.Message(inv.method);
            }
            foreach (Coroutine c in coroutines.ToArray()) if (c.Ready()) c.Step();
            RunStarts();
            Each("LateUpdate");
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray()) if (c.ReadyAtEndOfFrame()) c.Step();
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.ToArray())
            {
                if (d.due > Time.time) continue;
                destroyQueue.Remove(d);
                d.obj.DestroyNow();
            }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                MonoBehaviour[] pending = behaviours.Where(b => b.live && !b.started).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.live || mb.started) continue;
                    mb.started = true;
                    mb.Message("Start");
                }
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && mb.HasMessage(message)) mb.Message(message);
        }

        /// <summary>Runs frames until Application.Quit (then sends OnApplicationQuit) or maxFrames; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (n < maxFrames && !QuitRequested) { RunFrame(); n++; }
            if (QuitRequested) SendApplicationQuit();
            return n;
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed) mb.Message("OnApplicationPause", paused, true);
            if (paused) PlayerPrefs.Save();
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed) mb.Message("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object, forgets pending work and resets time (for tests). Registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.All.ToArray()) if (go.transform.parentT == null) go.DestroyNow();
            GameObject.All.Clear();
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            pendingLevel = null; pendingOp = null; QuitRequested = false; LoadedScene = "";
            Time.ResetClock();
            PlayerPrefs.Forget();
            Resources.Forget();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// In this stub, smoothDeltaTime is just deltaTime and fixedTime is just time. Unity
        /// smooths deltaTime over recent frames and advances fixedTime in fixedDeltaTime steps.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        /// <summary>
        /// maximumDeltaTime is only stored, since Advance never caps deltaTime with it as Unity
        /// does.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Unlike Unity's wall clock, realtimeSinceStartup advances by the simulated frame
            // time, so here it always equals unscaledTime.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0;
            frameCount = 0; timeScale = 1;
        }
    }
}
