// Stand-in for Unity's engine object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, ScriptableObject). Own plain code written from the callers in src/; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string nm = "";
        public virtual string name { get => nm; set => nm = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = Host.Clone(original, null, out var root);
            root.transform.localPosition = position; root.transform.localRotation = rotation;
            return Host.Born(c, root);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var c = Host.Clone(original, parent, out var root);
            root.transform.position = position; root.transform.rotation = rotation;
            return Host.Born(c, root);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var c = Host.Clone(original, parent, out var root);
            return Host.Born(c, root);
        }
        public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) Host.dead.Add((obj, Host.t + t)); }

        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool self = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name; transform = new Transform(); transform.go = this; comps.Add(transform); Host.objs.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.p == null || transform.p.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy; self = value;
            if (was != activeInHierarchy) Host.Activate(this, !was);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(t, true);
            Host.Defaults(c, 0); Attach(c);
            if (c is MonoBehaviour m && activeInHierarchy) Host.Wake(m);
            return c;
        }
        internal void Attach(Component c) { c.go = this; comps.Add(c); if (c is MonoBehaviour m) Host.mbs.Add(m); }
        internal Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponent<T>() { foreach (var c in comps) if (c is T r) return r; return default; }
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() { var l = new List<T>(); Collect(l); return l.ToArray(); }
        void Collect<T>(List<T> l)
        {
            if (!activeInHierarchy) return;
            l.AddRange(comps.OfType<T>());
            foreach (var ch in transform.children) ch.go.Collect(l);
        }
        /// <summary>
        /// Only a whole-name match is found here; Unity's GameObject.Find also reads a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.Live<GameObject>().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An unknown tag gives an empty array here, whereas Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go?.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                // Only switching on sends a message here, namely OnEnable; switching off sends no
                // OnDisable, unlike Unity, which calls OnDisable when an enabled behaviour on an
                // active object is disabled.
                if (value && this is MonoBehaviour m && m.awoken && go.activeInHierarchy) Host.Call(m, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine { e = routine, owner = this };
            Host.cos.Add(c); Host.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.cos) if (c.owner == (object)this && c.e == routine) c.done = true; }
        public void StopAllCoroutines() => Host.StopCos(this);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.t + time));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // The new instance gets no Awake or OnEnable here, while Unity calls both on a
            // ScriptableObject it creates.
            var o = (T)Activator.CreateInstance(typeof(T), true); Host.Defaults(o, 0); return o;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles => lr.eulerAngles;
        internal Vector3 lossyScale => p == null ? ls : Mul(p.lossyScale, ls);
        public Vector3 position
        {
            get => p == null ? lp : p.position + p.rotation * Mul(p.lossyScale, lp);
            set => lp = p == null ? value : Div(p.rotation.inverse * (value - p.position), p.lossyScale);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? value : p.rotation.inverse * value;
        }
        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => p; set => SetParent(value, true); }

        internal void SetParent(Transform np, bool keep)
        {
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            p?.children.Remove(this); p = np; np?.children.Add(this);
            if (keep) { position = wp; rotation = wr; ls = p == null ? wsc : Div(wsc, p.lossyScale); }
            if (was != go.activeInHierarchy) Host.Activate(go, !was);
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
    }
}
