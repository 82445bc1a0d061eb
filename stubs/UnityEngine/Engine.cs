// Stand-in for Unity: the player loop (lifecycle messages, frames, time, coroutines, Invoke, deferred Destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) Engine.Sync(b); }
        }
    }

    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no StopCoroutine, StopAllCoroutines or
    /// CancelInvoke. Its coroutines end only when they finish, throw, or their object goes inactive
    /// or is destroyed.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live, queued;
        /// <summary>
        /// This stub has only the IEnumerator overload, unlike Unity, which can also start a
        /// coroutine by method name.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        // Calls the method (any visibility, no parameters) after `time` seconds of game time.
        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer(Time.time + time, this, () =>
            {
                if (!Engine.Call(this, methodName)) Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            }));
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    internal static class Engine
    {
        internal record Timer(float due, Object owner, Action act);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(float due, Object obj)> destroys = new List<(float, Object)>();
        internal static int building, mute;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed);

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        // The method of that name (any visibility, declared on the type or a base type) taking the argument, else none.
        static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var m)) return m;
            var all = new List<MethodInfo>();
            for (var t = type; t != null; t = t.BaseType)
                all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name));
            m = all.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
            return methods[(type, name, withArg)] = m;
        }

        // Calls a message by name; an exception is logged and the frame goes on. A returned IEnumerator runs as a coroutine.
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            var m = Find(b.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        // Brings a behaviour's state in line with its object: Awake the first time it is active, OnEnable/OnDisable on changes.
        internal static void Sync(MonoBehaviour b)
        {
            if (mute > 0 || b.destroyed) return;
            if (building > 0) { b.queued = true; return; }
            if (!b.gameObject.activeInHierarchy)
            {
                StopCoroutines(b);
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                return;
            }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool want = b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (want == b.live) return;
            b.live = want;
            Call(b, want ? "OnEnable" : "OnDisable");
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var g in go.Tree())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Sync(b);
        }

        // Runs after a scene's build action: Awake/OnEnable in creation order.
        internal static void Flush()
        {
            foreach (var b in behaviours.ToList())
                if (b.queued) { b.queued = false; Sync(b); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{b.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b };
            c.stack.Push(routine);
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true;
        }

        // Runs the coroutine to its next yield; false when it has ended (or thrown).
        static bool Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                try
                {
                    if (!e.MoveNext()) { c.stack.Pop(); continue; }
                }
                catch (Exception ex) { Debug.LogException(ex); break; }
                if (e.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = e.Current;
                c.frame = Time.frameCount;
                c.until = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return true;
            }
            c.done = true;
            return false;
        }

        static bool Ready(Coroutine c) => Time.frameCount > c.frame && c.wait switch
        {
            WaitForSeconds => Time.time >= c.until - 1e-4f,
            Coroutine other => other.done,
            AsyncOperation op => op.isDone,
            _ => true
        };

        internal static void Frame()
        {
            Time.frameCount++;
            // Each frame advances game time by the fixed EngineHost.FrameStep scaled by timeScale,
            // unlike Unity, where deltaTime follows the real time between frames.
            Time.deltaTime = EngineHost.FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;

            var snapshot = behaviours.ToList();
            foreach (var b in snapshot)
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (var b in snapshot)
                if (b.live && b.started && !b.destroyed) Call(b, "Update");

            var due = timers.Where(t => t.due <= Time.time + 1e-4f).OrderBy(t => t.due).ToList();
            timers.RemoveAll(t => t.due <= Time.time + 1e-4f);
            foreach (var t in due)
                if (t.owner) t.act();

            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            var dead = destroys.Where(d => d.due <= Time.time + 1e-4f).ToList();
            destroys.RemoveAll(d => d.due <= Time.time + 1e-4f);
            foreach (var d in dead) DestroyNow(d.obj);
            Sweep();

            SceneManagement.SceneManager.RunLoads();
            Input.Clear();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) Kill(c);
                go.transform.parent?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                go.destroyed = true;
            }
            else if (o is Component comp)
            {
                Kill(comp);
                comp.gameObject.components.RemoveAll(c => ReferenceEquals(c, comp));
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            timers.RemoveAll(t => !t.owner);
            coroutines.RemoveAll(c => c.done);
        }
    }
}
