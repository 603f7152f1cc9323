// Stand-in for the Unity player itself (no Unity API): the host-facing frame loop at a fixed 60 fps,
// the scene registry, message dispatch by name, coroutine scheduling, deferred Destroy and trigger overlaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 60f;
        public static Action<string> Print = Console.WriteLine;
        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static event Action FrameUpdate;
        internal static event Action FrameEnd;
        internal static event Action Resetting;

        // Every live component (Transforms too) in creation order, prefab assets included.
        internal static readonly List<Component> components = new();
        static readonly Dictionary<string, Action> scenes = new();
        static readonly List<Object> destroyQueue = new();
        static readonly List<Coroutine> coroutines = new();
        internal static readonly List<AsyncOperation> loads = new();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new();
        static HashSet<(Collider, Collider)> overlaps = new();
        static string pendingScene;
        internal static bool inFrame;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Inside a frame the load happens at the start of the next frame, as SceneManager.LoadScene does.
        public static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name;
            else LoadNow(name);
        }

        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Print("[Error] Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (var t in components.OfType<Transform>().Where(t => t.parent == null && !t.gameObject.kept && !t.gameObject.asset).ToList())
                DestroyNow(t.gameObject);
            overlaps.Clear();
            // The replaced scene's loads still held back (allowSceneActivation false) go with it, so later loads don't stall behind them.
            loads.RemoveAll(op => !op.allowSceneActivation);
            CurrentScene = name;
            Print("[Scene] " + name);
            // A scene's objects are all made (their fields set) before any of them gets Awake, as a scene file loads.
            deferred = new List<Component>();
            try { build(); }
            finally
            {
                var made = deferred;
                deferred = null;
                foreach (var c in made) if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
            }
        }

        static List<Component> deferred;

        // A GameObject outside every scene, as a prefab asset is: no messages, not found, kept across loads.
        // Instantiate gives an active copy in the scene.
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        /// <summary>What the editor does after a serialized value is changed in the inspector: sends the component OnValidate.</summary>
        public static void Validate(Component component) => Send(component, "OnValidate");

        public static void RunSeconds(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60f); i > 0; i--) Step();
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();
                if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
                AsyncOperation.Progress();
                // One list serves the frame: what is added later in it is not started yet, so gets no Update or LateUpdate.
                var behaviours = components.OfType<MonoBehaviour>().ToList();
                foreach (var m in behaviours) if (!m.started && m.isActiveAndEnabled) { m.started = true; Send(m, "Start"); }
                StepPhysics();
                foreach (var m in behaviours) if (m.started && m.isActiveAndEnabled) Send(m, "Update");
                RunCoroutines(false);
                Raise(FrameUpdate);
                foreach (var m in behaviours) if (m.started && m.isActiveAndEnabled) Send(m, "LateUpdate");
                FlushDestroy();
                Raise(FrameEnd);
                RunCoroutines(true);
                FlushDestroy();
                Input.EndFrame();
                Time.EndFrame();
            }
            finally { inFrame = false; }
        }

        public static void Reset()
        {
            foreach (var t in components.OfType<Transform>().Where(t => t.parent == null).ToList()) DestroyNow(t.gameObject);
            foreach (var o in destroyQueue) o.destroyed = true;
            destroyQueue.Clear(); coroutines.Clear(); loads.Clear(); scenes.Clear(); overlaps.Clear();
            pendingScene = null; CurrentScene = null; QuitRequested = false; inFrame = false;
            Time.Reset(); Input.Reset();
            Raise(Resetting);
        }

        static void Raise(Action e)
        {
            if (e == null) return;
            foreach (Action a in e.GetInvocationList()) Safe(a);
        }

        // Runs the action; an exception is printed, as Unity logs it, and the caller goes on.
        internal static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e) =>
            Print("[Exception] " + (e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e));

        // The message method of that name and arity on a game type (private and inherited ones too), cached per type.
        internal static MethodInfo Message(Type type, string name, int argc = 0)
        {
            if (messages.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return messages[(type, name, argc)] = m;
        }

        // Calls the message if the target declares it; an exception is printed, as Unity logs it, and the frame goes on.
        internal static void Send(object target, string name, params object[] args)
        {
            var m = Message(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(target, args.Length == 0 ? null : args) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception ex) { LogException(ex); }
        }

        // Awake (once) and OnEnable for a component whose object is (or just became) active in the hierarchy.
        internal static void Activate(Component c)
        {
            if (deferred != null) { if (!deferred.Contains(c)) deferred.Add(c); return; }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        // Runs the change, then sends Awake/OnEnable or OnDisable (and stops coroutines) where activeInHierarchy changed.
        internal static void ChangeActive(GameObject root, Action change)
        {
            var before = root.Hierarchy().Select(g => (g, was: g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before)
            {
                if (g.destroyed || g.activeInHierarchy == was) continue;
                foreach (var c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (!was) { if (!g.activeInHierarchy) break; Activate(c); continue; }
                    if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
                    if (c is MonoBehaviour m) m.StopAllCoroutines();
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (o is not null && !o.destroyed && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.components.Where(c => c is not Transform).ToList()) DestroyNow(c);
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                components.Remove(g.transform);
                g.transform.destroyed = true;
                g.destroyed = true;
                return;
            }
            if (o is Transform) return; // Unity refuses to destroy a Transform alone
            if (o is Component comp)
            {
                if (comp is Behaviour b && b.enabled && comp.awoken && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable");
                if (comp.awoken) Send(comp, "OnDestroy");
                if (comp is MonoBehaviour m) m.StopAllCoroutines();
                comp.gameObject.components.Remove(comp);
                components.Remove(comp);
            }
            else if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
            o.destroyed = true;
        }

        // Starts a coroutine (owner null: one that no object stops, e.g. UniRx's FromCoroutine); it runs to its first yield now.
        internal static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour owner = null, string name = null)
        {
            var co = new Coroutine(routine, owner, name);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines) if (match(c)) c.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && (co.wait is WaitForEndOfFrame) == endOfFrame && co.Ready()) co.Advance();
            coroutines.RemoveAll(c => c.done);
        }

        // Colliders are spheres around their objects; a pair that starts to overlap gets OnTriggerEnter on both sides.
        static void StepPhysics()
        {
            var cols = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (overlaps.Contains((a, b))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", a);
                }
            overlaps = now;
        }
    }
}
