// Stand-in for the Unity engine's built-in components: camera, renderers, sound, animation,
// particles, 2D physics bodies and colliders (contacts are sent by the host, not simulated), the
// canvas, and Android's Java bridge, whose calls print themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>The placeholder clips are silent and end at once.</summary>
        public bool isPlaying => false;
        /// <summary>
        /// Only prints the name, and nothing at all when muted; Unity's Play starts the clip, and a
        /// muted source still plays, silently.
        /// </summary>
        public void Play() { if (!mute) Console.WriteLine("Sound: " + name); }
        public void Stop() { }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layer argument is ignored and the state is just the last name given to Play; in
        /// Unity the current state also moves on through transitions.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);
    }

    public class ParticleSystem : Component
    {
        public struct Particle { public Color color { get; set; } }
        Particle[] particles = new Particle[0];
        public Color startColor { get; set; }
        public bool isPlaying { get; private set; }
        public int particleCount => particles.Length;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Length);
            Array.Copy(particles, into, n);
            return n;
        }
        public void SetParticles(Particle[] from, int size) => particles = from.Take(size).ToArray();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public ContactPoint2D[] contacts { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        internal float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Tests the ray against the boxes of the active BoxCollider2Ds, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            // Only enabled BoxCollider2Ds are tested, whatever their layer; Unity's RaycastAll
            // tests every 2D collider shape and skips layers outside its mask.
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled))
            {
                Vector3 c = box.transform.position, s = Vector3.Scale(box.transform.lossyScale, box.size);
                float near = 0, far = float.MaxValue;
                foreach (var (o, d, mid, half) in new[] { (origin.x, direction.x, c.x, Math.Abs(s.x) / 2), (origin.y, direction.y, c.y, Math.Abs(s.y) / 2) })
                {
                    if (Math.Abs(d) < 1e-9) { if (Math.Abs(o - mid) > half) far = -1; continue; }
                    float t1 = (mid - half - o) / d, t2 = (mid + half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) hits.Add(new RaycastHit2D { collider = box, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>What a UI graphic draws with; CrossFadeColor fades its alpha.</summary>
    public class CanvasRenderer
    {
        float alpha = 1;
        public void SetAlpha(float a) => alpha = a;
        public float GetAlpha() => alpha;
    }

    /// <summary>Android's Java bridge: each call prints itself.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;
        readonly Dictionary<string, object[]> calls = new Dictionary<string, object[]>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public override string ToString() => args.Length == 0 ? className : className + "(" + string.Join(", ", args) + ")";
        protected void Print(string method, object[] a) => Console.WriteLine($"Android: {this}.{method}({string.Join(", ", a)})");
        object Arg(string method, int i) => calls.TryGetValue(method, out var a) ? a[i] : null;

        public T Call<T>(string method, params object[] a)
        {
            Print(method, a);
            calls[method == "putExtra" ? (string)a[0] : method] = a;
            if (method == "exists" && className == "java.io.File") return (T)(object)File.Exists((string)args[0]);
            // Any other call gives this object when it is a T, else default, where the real bridge
            // returns the Java method's result.
            return this is T self ? self : default;
        }

        public void Call(string method, params object[] a)
        {
            Print(method, a);
            if (method == "startActivity" && a[0] is AndroidJavaObject intent)
                Console.WriteLine($"Android: startActivity action={intent.Arg("setAction", 0)} type={intent.Arg("setType", 0)} stream={intent.Arg("EXTRA_STREAM", 1)} text={intent.Arg("EXTRA_TEXT", 1)}");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) : base(className) { this.className = className; }

        /// <summary>A string field gives its own name.</summary>
        public T GetStatic<T>(string field) =>
            typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(className + "." + field);

        public T CallStatic<T>(string method, params object[] a)
        {
            Print(method, a);
            // Gives a new object of the same class holding the arguments, whatever the method,
            // instead of the Java method's result.
            return (T)(object)new AndroidJavaObject(className, a);
        }
    }
}
