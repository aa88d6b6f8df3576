// Stand-in for Unity's player loop: the frame loop, lifecycle calls, coroutines, Invoke and Destroy (engine stand-in).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the frame loop that the host and the tests drive.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by this fixed amount, so deltaTime is always 0.02 times
        /// timeScale, whereas Unity measures the real time that passes between frames.
        /// </summary>
        public const float FrameStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        public static IEnumerable<GameObject> SceneObjects => objects.FindAll(g => !g.destroyed && !g.isAsset);
        public static void Post(Action a) { if (a != null) posted.Enqueue(a); }
        public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / FrameStep); i < n; i++) Step(); }

        public static void Step()
        {
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var a); n--) Guard(a);
            Time.Advance(FrameStep);
            Input.NextFrame();
            RunStarts();
            if (Time.deltaTime > 0)
            {
                // FixedUpdate runs exactly once per frame here, and the Rigidbody2D loop below
                // integrates once with the frame's delta; Unity runs both on its fixed timestep,
                // zero or several times in one frame.
                ForEachRunning(m => m.FixedUpdate);
                foreach (var go in objects.ToArray())
                    if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) if (c is Rigidbody2D rb) rb.Integrate(Time.deltaTime);
            }
            ForEachRunning(m => m.Update);
            RunInvokes();
            RunCoroutines(false);
            ForEachRunning(m => m.LateUpdate);
            RunCoroutines(true);
            RunDestroys();
            objects.RemoveAll(g => g.destroyed || g.isAsset);
        }

        public static void Reset()
        {
            while (posted.TryDequeue(out _)) { }
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) Guard(() => DestroyGameObject(go));
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Time.ResetClock();
            Input.ResetState();
            Resources.ClearCache();
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        // ---- magic methods ----
        internal sealed class Magic
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        }
        static readonly Dictionary<Type, Magic> magicCache = new Dictionary<Type, Magic>();

        internal static Magic MagicOf(Type t)
        {
            lock (magicCache)
            {
                if (magicCache.TryGetValue(t, out var m)) return m;
                return magicCache[t] = new Magic
                {
                    Awake = FindMagic(t, "Awake"), OnEnable = FindMagic(t, "OnEnable"), Start = FindMagic(t, "Start"),
                    Update = FindMagic(t, "Update"), FixedUpdate = FindMagic(t, "FixedUpdate"), LateUpdate = FindMagic(t, "LateUpdate"),
                    OnDisable = FindMagic(t, "OnDisable"), OnDestroy = FindMagic(t, "OnDestroy"),
                };
            }
        }
        static MethodInfo FindMagic(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null && !m.IsAbstract) return m;
            }
            return null;
        }

        /// <summary>A method of that name (any visibility, up the type chain) taking no argument or one that fits the value.</summary>
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            return null;
        }

        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- lifecycle ----
        internal static void ActivateComponent(Component c)
        {
            if (c.destroyed || c.go == null || !c.go.activeInHierarchy) return;
            var m = MagicOf(c.GetType());
            if (!c.awoken)
            {
                c.awoken = true;
                if (m.Awake != null) { Call(c, m.Awake); if (c.destroyed || !c.go.activeInHierarchy) return; }
            }
            if (!c.running && (!(c is Behaviour b) || b.enabledFlag))
            {
                c.running = true;
                if (m.OnEnable != null) Call(c, m.OnEnable);
            }
        }

        internal static void DeactivateComponent(Component c)
        {
            if (!c.running) return;
            c.running = false;
            var m = MagicOf(c.GetType());
            if (m.OnDisable != null) Call(c, m.OnDisable);
        }

        /// <summary>The GameObject became active in the hierarchy: Awake/OnEnable on it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) { if (!go.activeInHierarchy) return; ActivateComponent(c); }
            foreach (var child in go.transform.children.ToArray())
                if (go.activeInHierarchy && child.go.activeSelf) Activate(child.go);
        }

        /// <summary>The GameObject became inactive in the hierarchy: OnDisable and coroutines stopped, children too.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                DeactivateComponent(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var child in go.transform.children.ToArray()) if (child.go.activeSelf) Deactivate(child.go);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var go in objects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    foreach (var c in go.components.ToArray())
                    {
                        if (!c.running || c.started || c.destroyed) continue;
                        c.started = again = true;
                        var m = MagicOf(c.GetType()).Start;
                        if (m != null && Call(c, m) is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) StartCoroutine(mb, e);
                    }
                }
            }
        }

        static void ForEachRunning(Func<Magic, MethodInfo> pick)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (!c.running || !c.started || c.destroyed) continue;
                    var m = pick(MagicOf(c.GetType()));
                    if (m != null) Call(c, m);
                }
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, delay > 0 ? Time.timeD + delay : -1));

        static void RunDestroys()
        {
            for (int i = 0; i < destroys.Count; i++)
            {
                var (obj, time) = destroys[i];
                if (time > Time.timeD + 1e-6) continue;
                destroys.RemoveAt(i--);
                if (obj is GameObject go) Guard(() => DestroyGameObject(go));
                else if (obj is Component c) Guard(() => DestroyComponent(c));
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.SetParentRaw(null, false);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Forget(c);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.go);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvokes(mb); }
            if (c.awoken && !c.destroyed)
            {
                var m = MagicOf(c.GetType()).OnDestroy;
                if (m != null) Call(c, m);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed || c.go == null) return;
            DeactivateComponent(c);
            Forget(c);
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.done) return;
                if (!more) { Finish(c); return; }
                var y = c.routine.Current;
                c.current = y;
                c.frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: c.until = Time.timeD + w.seconds; return;
                    case Coroutine other:
                        if (other.done) continue;
                        other.waiter = c;
                        return;
                    case IEnumerator e:
                        var child = new Coroutine { owner = c.owner, routine = e, waiter = c };
                        c.current = c.nested = child;
                        coroutines.Add(child);
                        Advance(child);
                        return;
                    default: return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            var w = c.waiter;
            if (w != null && !w.done && w.current == c) { w.current = null; w.nested = null; Advance(w); }
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            if (c.nested != null) Stop(c.nested);
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)owner && !c.done) Stop(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeInHierarchy) { Stop(c); continue; }
                bool ready = c.current switch
                {
                    Coroutine _ => false,
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && c.frame < Time.frameCount && Time.timeD >= c.until - 1e-6,
                    _ => !endOfFrame && c.frame < Time.frameCount,
                };
                if (ready) { c.current = null; Advance(c); }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----
        sealed class InvokeEntry { public MonoBehaviour owner; public MethodInfo method; public double time; public bool cancelled; }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
        {
            var m = FindMethod(owner.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, method = m, time = Time.timeD + delay });
        }

        static void CancelInvokes(MonoBehaviour owner)
        {
            foreach (var e in invokes) if (e.owner == (object)owner) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.timeD < e.time - 1e-6) continue;
                e.cancelled = true;
                Call(e.owner, e.method);
            }
            invokes.RemoveAll(e => e.cancelled);
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waiter, nested;
        internal object current;
        internal double until;
        internal int frame;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
