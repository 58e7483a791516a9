// Stand-in for the Unity engine's object model and player loop: Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour, coroutines, Invoke and the frame. Nothing is rendered and
// no physics is simulated: one Engine.Frame() call runs one frame of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { if (Alive(obj)) Engine.doomed.Add(obj); }
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => self;
        public bool activeInHierarchy => !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Of the types given, only RectTransform is used, and only to pick the transform;
            // Unity also adds every other listed component.
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (value == self || destroyed) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) Engine.Propagate(this, value);
        }

        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Attach(Activator.CreateInstance<T>());
            if (activeInHierarchy && c is MonoBehaviour m) Engine.Wake(m);
            return c;
        }
        internal Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g == this || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        /// <summary>Calls the method on every script of this object that has it.</summary>
        public void SendMessage(string method, object value = null)
        {
            // A method that no script has is skipped silently, where Unity's default options
            // require a receiver and log an error.
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent => up;
        public void SetParent(Transform p) { up?.children.Remove(this); up = p; p?.children.Add(this); }
        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);
        public Vector3 position
        {
            // Comes from the parents' positions and scales alone, as this stub has no rotation;
            // Unity's world position also turns with each parent's rotation.
            get => up == null ? localPosition : up.position + Vector3.Scale(up.lossyScale, localPosition);
            set => localPosition = up == null ? value : up.InverseTransformPoint(value);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches a direct child's name only; Unity's Find also follows paths such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && m.awake && gameObject.activeInHierarchy) Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        /// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            routines.Add(c);
            c.Step();
            if (c.done) routines.Remove(c);
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c == null) return; c.done = true; routines.Remove(c); }
        public void StopAllCoroutines() { routines.ForEach(c => c.done = true); routines.Clear(); }
        public void Invoke(string method, float delay) => invokes.Add(new KeyValuePair<string, double>(method, Time.now + delay));
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        object wait;
        double until;
        int frame;
        internal bool done;
        internal Coroutine(IEnumerator r) { routine = r; }
        internal void Step()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) { done = true; return; }
            wait = routine.Current;
            if (wait is WaitForSeconds w) until = Time.now + w.seconds;
            if (wait is WaitForSecondsRealtime r) until = Time.realNow + r.seconds;
        }
        internal bool Ready(bool endOfFrame) => !done && (wait is WaitForEndOfFrame
            ? endOfFrame
            : !endOfFrame && frame < Time.frameCount && (!(wait is WaitForSeconds) || Time.now >= until - 1e-6)
                && (!(wait is WaitForSecondsRealtime) || Time.realNow >= until - 1e-6));
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Unity's player loop: the objects of the scene and the frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Destroys every object left by the last scene and resets time and gravity, as a fresh start does.</summary>
        public static void NewScene()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            doomed.Clear();
            Time.timeScale = 1;
            Time.now = 0;
            Physics2D.gravity = new Vector2(0, -9.81f);
        }

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.realNow += 0.02;
            var all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awake).ToList();
            foreach (var m in all.Where(m => !m.started).ToList())
                if (m.isActiveAndEnabled) { m.started = true; Call(m, "Start"); }
            // FixedUpdate runs exactly once per frame whenever time moves; Unity runs it zero or
            // more times a frame to keep its own fixed step.
            if (Time.timeScale > 0) Each(all, "FixedUpdate");
            Each(all, "Update");
            foreach (var m in all) Resume(m, false);
            foreach (var m in all.Where(m => !m.destroyed))
            {
                var due = m.invokes.Where(i => i.Value <= Time.now + 1e-6).ToList();
                m.invokes.RemoveAll(due.Contains);
                foreach (var i in due) Call(m, i.Key);
            }
            Each(all, "LateUpdate");
            foreach (var m in all) Resume(m, true);
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        static void Each(List<MonoBehaviour> all, string method)
        {
            foreach (var m in all) if (m.isActiveAndEnabled && !m.destroyed) Call(m, method);
        }

        static void Resume(MonoBehaviour m, bool endOfFrame)
        {
            if (!m.gameObject.activeInHierarchy) return;
            foreach (var c in m.routines.Where(c => c.Ready(endOfFrame)).ToList())
            {
                c.Step();
                if (c.done) m.routines.Remove(c);
            }
        }

        internal static void Call(MonoBehaviour m, string name, object arg = null)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                var result = method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awake) { m.awake = true; Call(m, "Awake"); }
            if (m.enabled && m.gameObject.activeInHierarchy && !m.destroyed) Call(m, "OnEnable");
        }

        internal static void Propagate(GameObject g, bool active)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (active) Wake(m);
                else if (m.awake)
                {
                    if (m.enabled) Call(m, "OnDisable");
                    m.StopAllCoroutines();
                }
            }
            foreach (var c in g.transform.children.ToList())
                if (c.gameObject.self) Propagate(c.gameObject, active);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                // Scripts get OnDisable through Propagate but never OnDestroy, which Unity calls
                // on each destroyed script that has woken.
                if (g.activeInHierarchy) Propagate(g, false);
                foreach (var t in g.Tree().ToList())
                {
                    t.destroyed = true;
                    t.components.ForEach(c => c.destroyed = true);
                    objects.Remove(t);
                }
                g.transform.SetParent(null);
            }
            else if (o is Component c)
            {
                // Only OnDisable is called here; Unity also calls OnDestroy on the removed script.
                if (c is MonoBehaviour m && m.awake && m.isActiveAndEnabled) Call(m, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Copies the whole hierarchy and points references inside it at the copies, as Unity does.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (var m in map.Values.OfType<MonoBehaviour>()) Remap(m, map);
            copy.SetActive(root.self);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = src.tag };
            g.self = parent != null && src.self;
            g.transform.SetParent(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                // Copies every field, private and unserialized ones too, where Unity's Instantiate
                // copies only serialized fields.
                var k = (Component)c.Copy();
                if (k is MonoBehaviour m)
                {
                    m.awake = m.started = false;
                    m.routines = new List<Coroutine>();
                    m.invokes = new List<KeyValuePair<string, double>>();
                }
                map[c] = g.Attach(k);
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static object Mapped(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out var n) ? n : v;

        static void Remap(MonoBehaviour m, Dictionary<Object, Object> map)
        {
            for (var t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(m);
                    if (v is Array a)
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++) b.SetValue(Mapped(b.GetValue(i), map), i);
                        v = b;
                    }
                    else if (v is IList list)
                    {
                        var l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) l.Add(Mapped(e, map));
                        v = l;
                    }
                    f.SetValue(m, Mapped(v, map));
                }
        }
    }
}
