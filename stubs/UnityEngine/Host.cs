// Stand-in for Unity's engine runtime: the frame loop, object lifetime, cloning, coroutines, Invoke, Time, Input.
// Own plain code written from the callers in src/; not Unity's code. Host is the test/start-program control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objs = new List<GameObject>();
        internal static List<MonoBehaviour> mbs = new List<MonoBehaviour>();
        internal static List<Coroutine> cos = new List<Coroutine>();
        internal static List<(MonoBehaviour m, string n, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object o, double at)> dead = new List<(Object, double)>();
        internal static double t, rt, fixedT;
        internal static int frame, scene, load = -1;

        public static Action<int> SceneLoader;
        public static bool QuitRequested;

        public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Frame(dt); }

        public static void Frame(float dt = 1f / 60f)
        {
            frame++; Input.Begin();
            Time.unscaledDeltaTime = dt; rt += dt;
            float sdt = dt * Time.timeScale; t += sdt;
            Starts();
            while (fixedT + Time.fixedStep <= t + 1e-6)
            {
                fixedT += Time.fixedStep; Time.deltaTime = Time.fixedStep;
                Pass("FixedUpdate");
                Physics2D.Simulate(Time.fixedStep);
            }
            Time.deltaTime = sdt;
            Starts();
            Pass("Update");
            foreach (var c in cos.ToArray()) if (!c.done && Ready(c)) Step(c);
            cos.RemoveAll(c => c.done);
            foreach (var i in invokes.ToArray())
                if (i.at <= t + 1e-5) { invokes.Remove(i); if (!i.m.destroyed) Call(i.m, i.n); }
            foreach (var a in Live<Animator>().ToArray()) if (a.en && !a.destroyed && a.go.activeInHierarchy) a.Advance(sdt);
            Pass("LateUpdate");
            foreach (var d in dead.ToArray()) if (d.at <= t + 1e-5) { dead.Remove(d); Kill(d.o); }
            if (load >= 0)
            {
                int s = load; load = -1;
                foreach (var g in objs.ToArray()) Kill(g);
                dead.Clear(); invokes.Clear(); scene = s;
                SceneLoader?.Invoke(s);
            }
        }

        public static void Reset(int scene = 0)
        {
            foreach (var g in objs.ToArray()) Kill(g);
            objs.Clear(); mbs.Clear(); cos.Clear(); invokes.Clear(); dead.Clear();
            t = rt = fixedT = 0; frame = 0; load = -1; Host.scene = scene; QuitRequested = false;
            Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0; Input.Clear();
            Screen.SetResolution(1920, 1080, true);
        }

        // Start of the behaviours that became active, before their first FixedUpdate or Update.
        static void Starts()
        {
            for (int i = 0; i < mbs.Count; i++)
            {
                var m = mbs[i];
                if (!m.started && m.en && m.go.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            }
        }

        static void Pass(string n)
        {
            foreach (var m in mbs.ToArray()) if (m.started && m.en && !m.destroyed && m.go.activeInHierarchy) Call(m, n);
        }

        // ---- messages ----
        static Dictionary<(Type, string, int), MethodInfo> mcache = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo Find(Type t, string n, int p)
        {
            if (!mcache.TryGetValue((t, n, p), out var mi))
            {
                for (var k = t; mi == null && k != null; k = k.BaseType)
                    mi = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == n && x.GetParameters().Length == p);
                if (mi == null && p == 1) mi = Find(t, n, 0);
                mcache[(t, n, p)] = mi;
            }
            return mi;
        }
        internal static void Call(MonoBehaviour m, string n, object arg = null, int p = 0)
        {
            var mi = Find(m.GetType(), n, p);
            if (mi == null) return;
            try
            {
                var r = mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) m.StartCoroutine(e);
            }
            catch (Exception e) { Log(e); }
        }
        static void Log(Exception e) => Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);

        internal static void SendMessage(GameObject go, string method, object arg)
        {
            // A message that no behaviour takes is dropped silently here; Unity's SendMessage,
            // with its default RequireReceiver option, logs an error in that case.
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Call(m, method, arg, 1);
        }

        // ---- activation and lifetime ----
        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.en && m.go.activeInHierarchy) Call(m, "OnEnable");
        }
        internal static void Activate(GameObject g, bool on)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m) { if (!on) StopCos(m); else if (g.activeInHierarchy) Wake(m); }
            foreach (var ch in g.transform.children.ToArray()) if (ch.go.self) Activate(ch.go, on);
        }
        internal static void Kill(Object o)
        {
            // Destroying the object's own Transform is ignored silently here, where Unity logs an
            // error; also, no OnDisable or OnDestroy is sent to a destroyed behaviour, while Unity
            // calls OnDestroy on one that was awoken.
            if (o is null || o.destroyed || o is Transform tr && tr.go != null && ReferenceEquals(tr, tr.go.transform)) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (var ch in g.transform.children.ToArray()) Kill(ch.go);
                foreach (var c in g.comps.ToArray()) Kill(c);
                g.transform.destroyed = true;
                g.transform.p?.children.Remove(g.transform); objs.Remove(g);
            }
            else if (o is Component c)
            {
                c.go?.comps.Remove(c);
                if (c is MonoBehaviour m) { StopCos(m); mbs.Remove(m); }
            }
        }
        internal static IEnumerable<T> Live<T>()
        {
            foreach (var g in objs)
                if (g.activeInHierarchy)
                {
                    if (g is T x) yield return x;
                    foreach (var c in g.comps) if (c is T y) yield return y;
                }
        }

        // ---- coroutines ----
        internal static void Step(Coroutine c)
        {
            try { if (!c.e.MoveNext()) { c.done = true; return; } }
            catch (Exception e) { c.done = true; Log(e); return; }
            c.wait = c.e.Current; c.frame = frame;
            // An operation already done resumes its coroutine at once, as its completion would.
            if (c.wait is AsyncOperation { isDone: true }) { Step(c); return; }
            c.at = c.wait is WaitForSeconds w ? t + w.s : c.wait is WaitForSecondsRealtime r ? rt + r.s : 0;
        }
        /// <summary>
        /// Any other yielded value, a Coroutine included, resumes on the next frame here; Unity
        /// waits for a yielded Coroutine to finish first.
        /// </summary>
        static bool Ready(Coroutine c) => c.frame < frame && (c.wait is WaitForSeconds ? t >= c.at - 1e-5
            : c.wait is WaitForSecondsRealtime ? rt >= c.at - 1e-5 : !(c.wait is AsyncOperation a) || a.isDone);
        internal static void StopCos(MonoBehaviour m) { foreach (var c in cos) if ((object)c.owner == m) c.done = true; }

        // ---- serialized defaults and cloning ----
        static bool Stop(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; !Stop(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }
        // A plain [Serializable] class of the game (not the framework's, not an engine object, not a delegate).
        static bool Ser(Type t) => t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static void Defaults(object o, int d)
        {
            foreach (var f in Fields(o.GetType()))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                var ft = f.FieldType; var v = f.GetValue(o);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (d < 7 && Ser(ft) && !ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        v = Activator.CreateInstance(ft, true);
                    if (v != null) f.SetValue(o, v);
                }
                // Nested serializable objects stop after seven levels here; Unity's serializer
                // allows ten.
                if (v != null && d < 7 && Ser(v.GetType())) Defaults(v, d + 1);
            }
        }

        internal static T Clone<T>(T original, Transform parent, out GameObject root) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.go;
            // Unity's Instantiate also clones other objects, such as a ScriptableObject; here
            // anything but a GameObject or component throws.
            if (src is null) throw new ArgumentException("Instantiate: only GameObjects and components can be cloned here");
            var map = new Dictionary<Object, Object>();
            root = Build(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component a && !ReferenceEquals(a, a.go.transform))
                    foreach (var f in Fields(a.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(a), map, 0));
            if (parent != null) { root.transform.p = parent; parent.children.Add(root.transform); }
            return (T)map[original];
        }
        static GameObject Build(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            g.self = s.self; map[s] = g; map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition; g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            foreach (var c in s.comps.ToArray())
            {
                if (ReferenceEquals(c, s.transform)) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                g.Attach(n); map[c] = n;
            }
            foreach (var ch in s.transform.children.ToArray())
            {
                var k = Build(ch.go, map);
                k.transform.p = g.transform; g.transform.children.Add(k.transform);
            }
            return g;
        }
        static object Copy(object v, Dictionary<Object, Object> map, int d)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, d), i);
                return r;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(Copy(x, map, d));
                return l;
            }
            if (d < 7 && Ser(t))
            {
                var c = RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map, d + 1));
                return c;
            }
            return v;
        }
        internal static T Born<T>(T c, GameObject root)
        {
            if (root.activeInHierarchy) Activate(root, true);
            return c;
        }
    }

    public static class Time
    {
        internal static float fixedStep = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time, whereas Unity returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time => (float)Host.t;
        public static float timeScale { get; set; } = 1;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator e; internal MonoBehaviour owner; internal object wait; internal bool done; internal int frame; internal double at;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public class WaitForSecondsRealtime { internal float s; public WaitForSecondsRealtime(float time) { s = time; } }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            pdown = new HashSet<KeyCode>(), pup = new HashSet<KeyCode>();
        /// <summary>Host control: the key goes down; GetKeyDown is true during the next frame.</summary>
        public static void Press(KeyCode k) { if (held.Add(k)) pdown.Add(k); }
        /// <summary>Host control: the key goes up; GetKeyUp is true during the next frame.</summary>
        public static void Release(KeyCode k) { if (held.Remove(k)) pup.Add(k); }
        internal static void Begin() { down = pdown; up = pup; pdown = new HashSet<KeyCode>(); pup = new HashSet<KeyCode>(); }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pdown.Clear(); pup.Clear(); }
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        static int K(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1 : 0;
        /// <summary>
        /// Any other axis name gives 0 here; Unity throws an ArgumentException for an axis that is
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? K(KeyCode.RightArrow, KeyCode.D) - K(KeyCode.LeftArrow, KeyCode.A)
            : axis == "Vertical" ? K(KeyCode.UpArrow, KeyCode.W) - K(KeyCode.DownArrow, KeyCode.S) : 0;
        /// <summary>
        /// This jumps straight to the raw -1, 0 or 1; Unity's GetAxis eases toward that value by
        /// the axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axis) => GetAxisRaw(axis);
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304
    }
}
