// Stand-in for the Unity engine (not Unity's code): the host's side of the engine. It keeps the live
// objects, runs their lifecycle messages and the frame loop (each frame advances game time by a fixed
// step), builds the scenes and prefabs that the host registers, and collects the log.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Host
    {
        enum BuildMode { None, Scene, Asset }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<GameObject> s_deferred = new List<GameObject>();
        static readonly Stack<BuildMode> s_mode = new Stack<BuildMode>();
        static readonly HashSet<Object> s_destroyQueue = new HashSet<Object>();
        static readonly List<Timer> s_timers = new List<Timer>();
        static readonly ConcurrentQueue<Action> s_mainThread = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<string> s_sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> s_prefabCache = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly List<Action> s_frameStart = new List<Action>();
        static readonly List<Action> s_frameEnd = new List<Action>();

        class Timer
        {
            public float At, Repeat = -1f;
            public MonoBehaviour Owner;
            public string Method;
            public Action Action;
        }

        /// <summary>Seconds of game time each frame advances.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Every line the engine logged (Debug.Log*, OpenURL, ...), for the host and the tests.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Count of exceptions logged (Debug.LogException) since the last Reset.</summary>
        public static int ExceptionCount;
        /// <summary>When false the log is only kept in Lines, not written to standard output.</summary>
        public static bool Echo = true;
        public static bool QuitRequested;

        // ---- setup ----

        /// <summary>Destroys everything and clears all engine state (time, scenes, prefabs, input, log). Requests still
        /// in flight end first, so that their callbacks go with the old state and never reach the new one.</summary>
        public static void Reset(string dataPath, string persistentDataPath)
        {
            WaitIo();
            foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_objects.Clear(); s_deferred.Clear(); s_mode.Clear(); s_destroyQueue.Clear(); s_timers.Clear();
            Action a; while (s_mainThread.TryDequeue(out a)) { }
            s_scenes.Clear(); s_sceneOrder.Clear(); s_prefabs.Clear(); s_prefabCache.Clear();
            Coroutines.Reset();
            Lines.Clear(); ExceptionCount = 0; QuitRequested = false;
            Time.ResetClock();
            Application.s_dataPath = dataPath.Replace('\\', '/').TrimEnd('/');
            Application.s_persistentDataPath = persistentDataPath.Replace('\\', '/').TrimEnd('/');
            System.IO.Directory.CreateDirectory(Application.s_persistentDataPath);
            PlayerPrefs.Reload();
            UnityEngine.SceneManagement.SceneManager.ResetScenes();
            foreach (Action r in s_resetHooks) r();
        }

        static readonly List<Action> s_resetHooks = new List<Action>();
        /// <summary>Lets other parts of the stand-in clear their static state on Reset.</summary>
        public static void OnReset(Action a) { if (!s_resetHooks.Contains(a)) s_resetHooks.Add(a); }
        /// <summary>Runs at the start of every frame (input delivery) / at its end.</summary>
        public static void OnFrameStart(Action a) { if (!s_frameStart.Contains(a)) s_frameStart.Add(a); }
        public static void OnFrameEnd(Action a) { if (!s_frameEnd.Contains(a)) s_frameEnd.Add(a); }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; }

        public static IList<string> SceneNames { get { return s_sceneOrder; } }
        internal static bool HasScene(string name) { return s_scenes.ContainsKey(name); }
        internal static int SceneIndex(string name) { return s_sceneOrder.IndexOf(name); }

        /// <summary>Queues work (for example a finished download) to run on the main thread at the next frame.</summary>
        public static void RunOnMainThread(Action a) { s_mainThread.Enqueue(a); }

        // ---- frames ----

        public static void Frame()
        {
            Time.Advance(FrameStep);
            Action a;
            while (s_mainThread.TryDequeue(out a)) Guard(a);
            foreach (Action f in s_frameStart.ToArray()) Guard(f);
            RunStarts();
            CallAll("FixedUpdate");
            CallAll("Update");
            Coroutines.Run(Coroutines.Phase.Update);
            RunTimers();
            CallAll("LateUpdate");
            CallAll("OnGUI");
            Coroutines.Run(Coroutines.Phase.EndOfFrame);
            foreach (Action f in s_frameEnd.ToArray()) Guard(f);
            FlushDestroyed();
            UnityEngine.SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Real milliseconds a frame may wait for background HTTP to finish, so that a local
        /// request completes within one frame of game time.</summary>
        public static int IoWaitMs = 5000;

        static void WaitIo()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (s_pendingIo > 0 && watch.ElapsedMilliseconds < IoWaitMs) System.Threading.Thread.Sleep(1);
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) { WaitIo(); Frame(); } }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f) { WaitIo(); Frame(); }
        }

        /// <summary>Runs frames until the condition holds; false when it still fails after the given game time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                WaitIo();
                Frame();
            }
            return true;
        }

        /// <summary>Background work (HTTP) in flight; the Run* loops wait for it in real time rather than game time.</summary>
        static int s_pendingIo;
        public static void IoStarted() { System.Threading.Interlocked.Increment(ref s_pendingIo); }
        public static void IoEnded() { System.Threading.Interlocked.Decrement(ref s_pendingIo); }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.Live || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray()) yield return c;
            }
        }

        static void RunStarts()
        {
            foreach (Component c in LiveComponents())
            {
                if (c.m_started || !c.m_awoken || c.m_destroyed || !Enabled(c)) continue;
                c.m_started = true;
                Messages.Invoke(c, "Start");
            }
        }

        static bool Enabled(Component c) { Behaviour b = c as Behaviour; return b == null || b.enabled; }

        /// <summary>Calls a message on every live, enabled, started behaviour.</summary>
        public static void CallAll(string message)
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.m_started || mb.m_destroyed || !mb.enabled || !mb.m_gameObject.activeInHierarchy) continue;
                if (Messages.Has(mb, message)) Messages.Invoke(mb, message);
            }
        }

        /// <summary>Sends a message with an argument to every live behaviour (OnApplicationPause, OnLevelWasLoaded...).</summary>
        public static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (Component c in LiveComponents())
                if (c is MonoBehaviour && !c.m_destroyed && Messages.Has(c, message)) Messages.Invoke(c, message, arg, hasArg);
        }

        // ---- timers and Invoke ----

        internal static void After(float seconds, Action a) { s_timers.Add(new Timer { At = Time.time + seconds, Action = a }); }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_timers.Add(new Timer { At = Time.time + time, Repeat = repeat, Owner = owner, Method = method });
        }

        static void RunTimers()
        {
            foreach (Timer t in s_timers.ToArray())
            {
                if (t.At > Time.time + 1e-5f || !s_timers.Contains(t)) continue;
                if (t.Owner != null)
                {
                    if (t.Owner.m_destroyed) { s_timers.Remove(t); continue; }
                    if (t.Repeat > 0f) t.At += t.Repeat; else s_timers.Remove(t);
                    if (!Messages.Invoke(t.Owner, t.Method))
                        Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
                }
                else { s_timers.Remove(t); Guard(t.Action); }
            }
        }

        // ---- objects and lifecycle ----

        internal static void Register(GameObject go)
        {
            BuildMode mode = s_mode.Count > 0 ? s_mode.Peek() : BuildMode.None;
            if (mode == BuildMode.Asset) { go.m_isAsset = true; return; }
            s_objects.Add(go);
            if (mode == BuildMode.Scene) { go.m_deferred = true; s_deferred.Add(go); }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return s_objects.Where(g => !g.m_destroyed && !g.m_isAsset);
        }

        /// <summary>Every object, prefab assets included (Resources.FindObjectsOfTypeAll).</summary>
        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_objects.Concat(s_prefabCache.Values.SelectMany(p => p.transform.SelfAndDescendants().Select(t => t.gameObject)));
        }

        public static GameObject[] RootObjects()
        {
            return SceneObjects().Where(g => g.transform.parent == null).ToArray();
        }

        internal static int RootIndex(GameObject go) { return Array.IndexOf(RootObjects(), go); }

        internal static Component CreateComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("Cannot add component of type " + type.Name);
            Component c = (Component)Activator.CreateInstance(type, true);
            // As Unity's serializer does for a script, its serialized list and array fields start empty, and those
            // of a [Serializable] class (a UnityEvent, say) as a new instance, not null.
            for (Type t = type; c is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    bool list = ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    bool plain = ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft)
                        && !ft.Assembly.GetName().Name.StartsWith("System") && ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null;
                    if ((list || plain) && IsSerialized(f) && f.GetValue(c) == null)
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                }
            return c;
        }

        /// <summary>Whether Unity serializes a script's instance field: public or [SerializeField], not
        /// [NonSerialized] nor readonly.</summary>
        public static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        internal static IEnumerable<Type> RequiredComponents(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null) yield return t;
        }

        static void Wake(Component c)
        {
            if (c.m_destroyed || !c.m_gameObject.activeInHierarchy) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Invoke(c, "Awake");
            }
            if (!c.m_destroyed && Enabled(c) && !c.m_onEnableCalled && c.m_gameObject.activeInHierarchy)
            {
                c.m_onEnableCalled = true;
                Messages.Invoke(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.m_onEnableCalled) return;
            c.m_onEnableCalled = false;
            Messages.Invoke(c, "OnDisable");
        }

        internal static void ComponentAdded(Component c) { Wake(c); }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_gameObject.Live || !b.m_gameObject.activeInHierarchy || !b.m_awoken) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        /// <summary>The object's activeInHierarchy changed: wake or put to sleep it and the children that follow it.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in Affected(go))
            {
                if (!nowActive) Coroutines.StopAll(g);
                foreach (Component c in g.m_components.ToArray())
                    if (nowActive) Wake(c); else Sleep(c);
            }
        }

        static IEnumerable<GameObject> Affected(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.m_gameObject.m_activeSelf)
                    foreach (GameObject g in Affected(child.m_gameObject)) yield return g;
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (!go.Live) return;
            bool now = go.activeInHierarchy;
            if (now != wasActive) HierarchyActiveChanged(go, now);
        }

        // ---- building scenes and prefabs ----

        /// <summary>Runs a builder with object lifecycles held back, then wakes what it built (as a scene load does);
        /// what the wake destroys is gone before any Start, as in Unity.</summary>
        public static void BuildScene(Action build)
        {
            s_mode.Push(BuildMode.Scene);
            try { build(); }
            finally { s_mode.Pop(); }
            if (s_mode.Count > 0 && s_mode.Peek() == BuildMode.Scene) return;
            GameObject[] built = s_deferred.ToArray();
            s_deferred.Clear();
            WakeAll(built);
            FlushDestroyed();
        }

        internal static void WakeAll(IEnumerable<GameObject> objects)
        {
            GameObject[] list = objects.ToArray();
            foreach (GameObject g in list) g.m_deferred = false;
            foreach (GameObject g in list)
                if (!g.m_destroyed && g.activeInHierarchy)
                    foreach (Component c in g.m_components.ToArray()) Wake(c);
        }

        /// <summary>The prefab asset registered under the path, built once; null when none is registered.</summary>
        internal static GameObject Prefab(string path)
        {
            GameObject cached;
            if (s_prefabCache.TryGetValue(path, out cached) && cached != null) return cached;
            Func<GameObject> build;
            if (!s_prefabs.TryGetValue(path, out build)) return null;
            s_mode.Push(BuildMode.Asset);
            try { cached = build(); }
            finally { s_mode.Pop(); }
            if (cached != null && string.IsNullOrEmpty(cached.name)) cached.name = path;
            s_prefabCache[path] = cached;
            return cached;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj) { s_destroyQueue.Add(obj); }

        static void FlushDestroyed()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch) if (!o.m_destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null) DestroyGameObject(go);
            else if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                DestroyComponent(comp);
                comp.m_gameObject.m_components.Remove(comp);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            Coroutines.StopAll(c);
            if (c.m_gameObject.Live) Sleep(c);
            if (c.m_awoken) Messages.Invoke(c, "OnDestroy");
            c.m_destroyed = true;
            s_timers.RemoveAll(t => t.Owner == (object)c);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed) return;
            if (go.Live && go.activeInHierarchy) HierarchyActiveChanged(go, false);
            foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
            {
                GameObject g = t.m_gameObject;
                foreach (Component c in g.m_components.ToArray()) DestroyComponent(c);
                g.m_destroyed = true;
                s_objects.Remove(g);
            }
            Transform tr = go.transform;
            if (tr.m_parent != null) tr.m_parent.m_children.Remove(tr);
        }

        /// <summary>Unloads the scene: every root object not marked DontDestroyOnLoad.</summary>
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject root in RootObjects())
                if (!root.m_dontDestroy) DestroyGameObject(root);
        }

        // ---- log ----

        internal static void Log(string line)
        {
            lock (Lines) Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }
    }
}

namespace UnityStandIn
{
    public static partial class Host
    {
        internal static void BuildSceneByName(string name)
        {
            Action build;
            if (s_scenes.TryGetValue(name, out build)) BuildScene(build);
        }
    }
}
