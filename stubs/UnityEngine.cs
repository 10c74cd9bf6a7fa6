// Stand-in for the Unity engine (UnityEngine), which cannot run here and which no registry serves.
// It holds only the engine members that the game calls, and the host's part (Host): frames with
// Start, Update and FixedUpdate, coroutines, Rigidbody motion and a reset for tests. There is no
// collision detection: the host reports contacts with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// As in the engine, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the original object with its children and components. References that a
        /// copied component holds to anything inside the original point to the copy's counterpart,
        /// and each material is the copy's own.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = (original as GameObject).Copy(map);
            foreach (Object o in map.Values)
            {
                Remap(o, map);
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Object o && map.TryGetValue(o, out Object counterpart))
                    {
                        f.SetValue(copy, counterpart);
                    }
                    else if (v is Object[] array)
                    {
                        var remapped = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] is Object e && map.TryGetValue(e, out counterpart))
                            {
                                remapped[i] = counterpart;
                            }
                        }
                        f.SetValue(copy, remapped);
                    }
                    else if (v is Material m)
                    {
                        f.SetValue(copy, new Material(m));
                    }
                }
            }
        }

        /// <summary>
        /// The first component of type T on an active object.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject g in Host.objects)
            {
                T c = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is taken as a tag here, as Scene's "ground" is; Unity throws when a tag not
        /// defined in the project's tag list is set.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also runs OnEnable or OnDisable, and a first Awake, on
        /// the behaviours whose activity changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Awake runs at once, as it does for an active object in the engine.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            // Awake runs even on an inactive object, such as the spinner prefab under the inactive
            // Prefabs object; Unity waits until the object is first active.
            if (c is MonoBehaviour b)
            {
                Host.Call(b, "Awake");
            }
            return c;
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A message no behaviour handles is dropped without a word; Unity's SendMessage logs
            // an error by default when it finds no receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Host.Call(b, methodName, value);
                }
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, where Unity's Instantiate adds (Clone).
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
            {
                // Copies get no Awake call, unlike Unity, which runs Awake on the components of an
                // instantiated active object.
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
            {
                Transform t = child.gameObject.Copy(map).transform;
                t.parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
        /// <summary>
        /// Every field is copied, private ones too, and a list or other reference that Remap does
        /// not handle stays shared with the original; Unity copies only serialized fields and gives
        /// the copy its own lists.
        /// </summary>
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the coroutine up to its first yield at once; Host.Step resumes it when its wait is
        /// over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
    }

    /// <summary>
    /// Position is kept relative to the parent, so children move with it; rotation and scale do
    /// not pass to children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? new Vector2(v.x * max / v.magnitude, v.y * max / v.magnitude) : v;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max) => generator.Next(min, max);
        /// <summary>
        /// The upper bound is excluded here, while Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Set by the host.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// A plain linear mapping: screen x and y scale to world x and y around the camera's position,
    /// and depth passes through as z.
    /// </summary>
    public class Camera : Behaviour
    {
        public float unitsPerPixel = 0.02f;
        /// <summary>
        /// Any camera counts here; Unity's Camera.main takes the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        public Vector3 WorldToScreenPoint(Vector3 w) => new Vector3((w.x - transform.position.x) / unitsPerPixel + Screen.width / 2f, (w.y - transform.position.y) / unitsPerPixel + Screen.height / 2f, w.z - transform.position.z);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                force /= mass;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                force *= Time.deltaTime;
            }
            velocity += force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Transform transform => gameObject.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors;
        public Material() { colors = new Dictionary<string, Color>(); }
        public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }
        public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : new Color(1f, 1f, 1f); set => SetColor("_Color", value); }
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    /// <summary>
    /// platform is set by the host.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    /// <summary>
    /// The host's part, which the engine's player loop does: one frame at a time, and a reset that
    /// drops every object for tests.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, double until)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static double now;

        /// <summary>
        /// One frame of dt seconds: Start for new behaviours, Update, FixedUpdate, each
        /// non-kinematic body moved by its velocity, then every coroutine whose wait is over.
        /// </summary>
        public static void Step(float dt)
        {
            now += dt;
            Time.deltaTime = dt;
            var live = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b && b.enabled && g.activeInHierarchy)
                    {
                        live.Add(b);
                    }
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (started.Add(b))
                {
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                Call(b, "Update");
            }
            // FixedUpdate runs once per frame, after Update; Unity runs it at its fixed timestep,
            // zero or more times a frame, before Update.
            foreach (MonoBehaviour b in live)
            {
                Call(b, "FixedUpdate");
            }
            foreach (GameObject g in objects.ToArray())
            {
                Rigidbody body = g.activeInHierarchy ? g.GetComponent<Rigidbody>() : null;
                if (body != null && !body.isKinematic)
                {
                    // Velocity alone moves the body: no gravity, drag or collision response, which
                    // Unity's Rigidbody applies by default.
                    g.transform.position += body.velocity * dt;
                }
            }
            foreach (var routine in routines.ToArray())
            {
                if (now >= routine.until - 1e-4)
                {
                    routines.Remove(routine);
                    Run(routine.owner, routine.body);
                }
            }
        }

        /// <summary>
        /// Drops every object and coroutine, and clears PlayerPrefs and the input.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            started.Clear();
            now = 0;
            PlayerPrefs.DeleteAll();
            Input.mousePosition = new Vector3();
            Array.Clear(Input.mouseButtons);
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (owner && body.MoveNext())
            {
                routines.Add((owner, body, now + (body.Current is WaitForSeconds wait ? wait.seconds : 1e-3)));
            }
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
