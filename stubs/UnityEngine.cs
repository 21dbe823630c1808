// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts
// in src/ and the start call, written from those calls. Engine.Frame is the player loop: Engine.steps
// fixed steps, then Update. No gravity, no collision response, no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => -up;
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 back => -forward;
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 left => -right;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // Holds the Euler angles it was made from; turns a vector about z, then x, then y, in degrees.
    public record struct Quaternion(Vector3 euler)
    {
        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 e) => new(e);
        public static Quaternion LookRotation(Vector3 d) => Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
        internal N.Quaternion q => N.Quaternion.CreateFromYawPitchRoll(rad.y, rad.x, rad.z);
        Vector3 rad => euler * (MathF.PI / 180);
        public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
    }

    public record struct Color(float r, float g, float b)
    {
        public static readonly Color red = new(1, 0, 0), yellow = new(1, 0.92f, 0.016f);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new() { value = v };
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public enum ForceMode { Force, Impulse }
    public enum KeyCode { Q, W, E, A, S, D }
    public class Collision { public GameObject gameObject; }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // Unity copies the whole hierarchy; this copy takes only the original's components,
            // each a shallow memberwise clone, and no children.
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components) copy.Add((Component)c.MemberwiseClone());
            return copy;
        }

        // The object and its children leave the scene once t seconds of game time have passed.
        public static void Destroy(GameObject o, float t = 0) =>
            Engine.Later(t, () => Engine.scene.RemoveAll(g => g == o || g.transform.parent == o.transform));
    }

    public class GameObject : Object
    {
        public string tag;
        public int layer;
        public readonly Transform transform = new();
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => Add(new T());
        public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);
        public void SendMessage(string message, params object[] args) { foreach (var c in components.ToArray()) c.Call(message, args); }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            c.Call("Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// A message that no component defines is ignored silently here, while Unity's SendMessage
        /// by default logs an error for a missing receiver.
        /// </summary>
        internal void Call(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.Later(time, () => Call(methodName));
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition, eulerAngles;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition);
            set => localPosition = parent == null ? value : N.Vector3.Transform(value - parent.position, N.Quaternion.Conjugate(parent.rotation.q));
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.euler; }
        public Vector3 forward => TransformDirection(Vector3.forward);
        public Vector3 up => TransformDirection(Vector3.up);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force * (mode == ForceMode.Force ? Engine.step : 1);

        // Full force at distance 0 from the box, nothing from the radius on, away from the position.
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            float d = GetComponent<BoxCollider>().Gap(position);
            if (d < radius) AddForce(N.Vector3.Normalize(transform.position - position) * force * (1 - d / radius));
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new(1, 1, 1);

        // Distance from p to this box grown by extra; 0 where they touch.
        internal float Gap(Vector3 p, Vector3 extra = default) =>
            N.Vector3.Max(N.Vector3.Abs(p - transform.position) - (N.Vector3)((size + extra) * 0.5f), N.Vector3.Zero).Length();
    }

    public static class Physics
    {
        static IEnumerable<BoxCollider> Boxes(int mask) =>
            Engine.scene.Where(g => (mask >> g.layer & 1) == 1).Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Boxes(layerMask).Any(b => b.Gap(position) <= radius);

        /// <summary>
        /// The box here ignores the object's rotation, and distances are counted in lengths of
        /// direction; Unity normalises direction and uses the collider's rotated shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Boxes(layerMask).Any(b =>
        {
            N.Vector3 o = origin, d = direction, lo = b.transform.position - b.size * 0.5f, hi = b.transform.position + b.size * 0.5f;
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far;
        });
    }

    public static class Input
    {
        internal static HashSet<string> held = new(), before = new();
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"gizmo: wire sphere at {center}, radius {radius}, {color}");
    }

    // The player loop, in the host's place. The scene holds the running objects; prefabs stay out of it.
    public static class Engine
    {
        public const float step = 0.02f;
        public static readonly List<GameObject> scene = new();
        static readonly List<(int frame, Action run)> due = new();
        static readonly HashSet<(GameObject, GameObject)> touching = new();
        static int frame;
        // Fixed steps a frame; 0 or 2 stand for a short or a long frame.
        public static int steps = 1;
        public static float time => frame * step;

        internal static void Later(float t, Action run) => due.Add((frame + (int)MathF.Round(t / step), run));

        public static void Clear()
        {
            scene.Clear(); due.Clear(); touching.Clear();
            frame = 0;
            steps = 1;
            Input.held = new();
        }

        // One frame, with these keys held.
        public static void Frame(params string[] keys)
        {
            Input.before = Input.held;
            Input.held = new(keys);
            var all = scene.ToArray();
            foreach (var m in all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => !m.started).ToArray())
            {
                m.started = true;
                m.Call("Start");
            }
            for (int i = 0; i < steps; i++) Step(all);
            foreach (var g in all) g.SendMessage("Update");
            frame++;
            for (int i = 0; i < due.Count; i++)
                if (due[i].frame <= frame)
                {
                    var run = due[i].run;
                    due.RemoveAt(i--);
                    run();
                }
        }

        static void Step(GameObject[] all)
        {
            foreach (var g in all) g.SendMessage("FixedUpdate");
            foreach (var g in all)
            {
                if (g.GetComponent<Rigidbody>() is { } body) g.transform.position += body.velocity * step;
                if (g.GetComponent<UnityEngine.AI.NavMeshAgent>() is { destination: Vector3 to } agent)
                {
                    Vector3 gap = to - g.transform.position;
                    // The agent goes straight at the destination at full speed, with no path,
                    // acceleration or stopping distance, unlike Unity's NavMeshAgent.
                    g.transform.position += gap * MathF.Min(1, agent.speed * step / gap.magnitude);
                }
            }
            var boxes = all.Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null).ToArray();
            for (int i = 0; i < boxes.Length; i++)
                foreach (var b in boxes.Skip(i + 1))
                {
                    var a = boxes[i];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    if (a.Gap(b.transform.position, b.size) > 0) touching.Remove((a.gameObject, b.gameObject));
                    else if (touching.Add((a.gameObject, b.gameObject)))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        internal Vector3? destination;
        public void SetDestination(Vector3 target) => destination = target;
    }
}
