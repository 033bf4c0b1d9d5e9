/*
 * Engine stand-in (not Unity): what the engine does between the scripts, driven by a host
 * program (the player or a test). One Frame() is: input, Start for new components, one
 * FixedUpdate pass with one physics step, UI taps, one Update pass, coroutines, one OnGUI pass,
 * coroutines waiting for the frame's end, then a pending Application.LoadLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int prefabDepth, order;
        private static bool building;
        internal static string pendingLevel;

        /// <summary>Scene builders by name, as the scene files would be.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Where the engine's messages go: logs, URLs, sounds, scene loads.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Exceptions the scripts threw (logged and survived, as the engine does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string LoadedScene { get; private set; }
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static bool BuildingPrefab { get { return prefabDepth > 0; } }

        /// <summary>Objects made inside this scope are prefabs: outside the scene, no messages.</summary>
        public static IDisposable Prefabs() { prefabDepth++; return new Scope(() => prefabDepth--); }

        private sealed class Scope : IDisposable
        {
            private readonly Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() { end(); }
        }

        public static void Log(string line) { Output.WriteLine(line); }

        /// <summary>Clears every object, the clock and the input: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Objects.ToArray()) Object.Destroy(g);
            Objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Errors.Clear();
            pendingLevel = null;
            LoadedScene = null;
            FrameCount = 0;
            Time.Reset();
            Random.InitState(1);
            QuitRequested = false;
            Input.Clear();
            GUI.Reset();
            TouchScreenKeyboard.Reset();
        }

        /// <summary>Destroys everything not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in Objects.ToArray())
                if (!g.transform.Root.gameObject.keptOnLoad) Object.Destroy(g);
            Prune();
            Log("scene: " + name);
            LoadedScene = name;
            building = true;
            int first = behaviours.Count;
            try { build(); }
            finally { building = false; }
            foreach (MonoBehaviour b in behaviours.GetRange(first, behaviours.Count - first)) Awake(b);
        }

        internal static void Adopt(GameObject g) { if (!Objects.Contains(g)) Objects.Add(g); }

        internal static void Register(Component c)
        {
            c.order = order++;
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!building) Awake(b);
            }
        }

        internal static void AwakeHierarchy(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) Awake(b);
            foreach (Transform child in g.transform.children.ToArray()) if (child.gameObject.activeSelf) AwakeHierarchy(child.gameObject);
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        private static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name, as the engine does; an exception is logged, not thrown.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        private static void Fail(Exception e)
        {
            Errors.Add(e);
            Log("exception: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
        }

        private static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            return (end < 0 ? trace : trace.Substring(0, end)).Trim();
        }

        /// <summary>Sends a message to every live behaviour (OnApplicationPause, ...).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b)) Send(b, message, args);
        }

        /// <summary>A per-frame message: only to behaviours whose Start has run.</summary>
        private static void Tick(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b) && b.started) Send(b, message);
        }

        public static void Frame()
        {
            // Every frame here lasts exactly Step (0.02 s) and runs one FixedUpdate pass, whereas
            // Unity measures real elapsed time and may run zero or several fixed steps in a frame.
            Time.deltaTime = Step;
            Input.BeginFrame();
            Prune();
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (Live(b) && !b.started) { b.started = more = true; Send(b, "Start"); }
            }
            Tick("FixedUpdate");
            Physics2D.Simulate(Step);
            UnityEngine.UI.Button.DispatchTaps();
            Tick("Update");
            RunCoroutines(false);
            GUI.BeginFrame();
            Tick("OnGUI");
            RunCoroutines(true);
            FrameCount++;
            Time.frames++;
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        private static void Prune()
        {
            Objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && co.methodName == methodName) co.done = true;
        }

        /// <summary>Resumes the coroutines whose wait is over: after Update, or at the frame's end.</summary>
        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || (co.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co.waitingOn)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(object waitingOn)
        {
            switch (waitingOn)
            {
                case WaitForSeconds w: return Time.time >= w.seconds;
                case Coroutine c: return c.done;
                // A yielded WWW blocks the frame until the download finishes, whereas Unity keeps
                // running frames and resumes the coroutine once it is done.
                case WWW www: return www.Wait();
                default: return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) current = new WaitForSeconds(Time.time + w.seconds);
                co.waitingOn = current;
                return;
            }
            co.done = true;
        }
    }

    public static class Time
    {
        internal static int frames;
        public static float deltaTime = Host.Step;
        /// <summary>
        /// Game time counts frames instead of clock time: after 50 frames Time.time is 50 × 0.02 =
        /// 1.0 s, however long they took.
        /// </summary>
        public static float time { get { return frames * Host.Step; } }
        public static float fixedTime { get { return frames * Host.Step; } }
        internal static void Reset() { frames = 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 800×480 unless set, unlike Unity, which reports the device's
        /// display.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
        /// <summary>
        /// Setting sleepTimeout has no effect in this stub.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        /// <summary>
        /// isEditor is always false here, as in a device build.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static void LoadLevel(string name) { Host.pendingLevel = name; }

        /// <summary>
        /// OpenURL only logs the URL here; Unity opens it in the browser or the app that handles
        /// it.
        /// </summary>
        public static void OpenURL(string url) { Host.Log("open url: " + url); }

        public static void Quit()
        {
            // Quit only logs and sets QuitRequested, which stops Frames; Unity would close the
            // application.
            Host.Log("quit");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log("log: " + message); }
        public static void LogWarning(object message) { Host.Log("warning: " + message); }
        public static void LogError(object message) { Host.Log("error: " + message); }
    }
}
