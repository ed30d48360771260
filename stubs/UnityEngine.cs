// Stand-in for the part of the Unity engine's API that src/ calls; not Unity. It keeps the objects
// of the loaded scene, runs their messages on a simulated clock (Host.Frame), loads the scenes the
// host registers and keeps PlayerPrefs in a file. There is no rendering, audio or physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Host.destroyQueue.Add((obj, Time.time + t));
        /// <summary>
        /// Unity keeps only a root object and warns otherwise; this stub marks any object it is
        /// given, and a kept child still goes when its unkept root is destroyed.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        /// <summary>One made with inScene false belongs to no scene: the host's stand-in for a contact's other side.</summary>
        public GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene) Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // Unity awakes only this object and its children and sends OnEnable; this stub awakes
            // every not-yet-awoken active behaviour and sends no OnEnable.
            if (value && !Host.loading) Host.AwakeAll();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Host.loading && activeInHierarchy) Host.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Unity returns a Coroutine handle that StopCoroutine can take; this stub returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var co = new Host.Coroutine { owner = this, routine = routine };
            if (co.Step()) Host.coroutines.Add(co);
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(Vector3.zero);

        /// <summary>
        /// Unity's localPosition accounts for the parent's rotation and scale; this one only
        /// subtracts the parent's position.
        /// </summary>
        public Vector3 localPosition => _parent == null ? position : position - _parent.position;
        public Vector3 localEulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public void SetParent(Transform p) => parent = p;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    /// <summary>Only rotations by Euler angles are used here, so it keeps them as they are given, in 0..360.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        static float Wrap(float a) => (a % 360 + 360) % 360;
        public static Quaternion Euler(Vector3 e) => new Quaternion { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public const float Deg2Rad = PI / 180f;
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed step here; in Unity, deltaTime is the real frame time, or the fixed timestep
        /// inside FixedUpdate.
        /// </summary>
        public static float deltaTime => Host.step * timeScale;
        public static float time, realtimeSinceStartup;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public Vector2 centerOfMass;
        public bool isKinematic;
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class WheelJoint2D : Joint2D
    {
        public JointMotor2D motor;
    }

    public class FixedJoint2D : Joint2D { }

    /// <summary>
    /// Unity's Collider2D derives from Behaviour and has enabled; this one is a plain Component.
    /// </summary>
    public class Collider2D : Component { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    /// <summary>
    /// Unity returns null for a path with no asset; this stub never does.
    /// </summary>
    public static class Resources
    {
        /// <summary>The art is not shipped: every path gives a blank placeholder of that name.</summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static void Log(object message)
        {
            lines.Add(message.ToString());
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Read-only in Unity; here it is a writable field, which Scenes.Register sets.
        /// </summary>
        public static string version = "1.0";
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() { PlayerPrefs.Save(); Host.quit = true; Debug.Log("Application.Quit"); }
    }

    /// <summary>Kept in a tab-separated file at Host.prefsPath: a line a key, its type (i or s) and its value.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(Host.prefsPath)) return;
            foreach (var line in File.ReadAllLines(Host.prefsPath))
            {
                var f = line.Split('\t');
                values[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[2];
            }
        }

        public static void Save() => File.WriteAllLines(Host.prefsPath,
            values.Select(kv => (kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + kv.Value));

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : string.Empty;
        public static void SetString(string key, string value) => values[key] = value;
        public static IEnumerable<KeyValuePair<string, object>> All => values.OrderBy(kv => kv.Key);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class CustomYieldInstruction
    {
        public virtual bool keepWaiting => false;
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until - Host.step / 2;
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation : CustomYieldInstruction
    {
        public bool isDone;
        public float progress;
        /// <summary>
        /// Ignored here; in Unity, false holds the load at progress 0.9 without activating the
        /// scene.
        /// </summary>
        public bool allowSceneActivation = true;
        public override bool keepWaiting => !isDone;
    }

    /// <summary>A real HTTP GET through HttpClient (and so the http_proxy setting); it is done when it is made, so
    /// the simulated clock does not run on while it waits.</summary>
    public class WWW : CustomYieldInstruction
    {
        public string text = string.Empty;
        public string error;

        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var response = client.GetAsync(url).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode) text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    /// <summary>The engine's loop for the host program: it registers the scenes, starts one, and runs frames.</summary>
    public static class Host
    {
        /// <summary>A frame: 1/64 s, exact in binary, so whole seconds of frames add up exactly.</summary>
        public const float step = 1f / 64;
        public static string prefsPath = "playerprefs.txt";
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int sceneIndex;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static bool loading;
        static int frameCount;
        static (int index, AsyncOperation op)? pendingLoad;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public object waiting;
            public int frame;

            /// <summary>Runs the routine to its next yield; false when it has ended or its object is gone.</summary>
            public bool Step()
            {
                if (owner == null || !routine.MoveNext()) return false;
                waiting = routine.Current;
                frame = frameCount;
                return true;
            }
        }

        /// <summary>A new start of the game: every object goes, PlayerPrefs are read from the file, scene 0 loads.</summary>
        public static void Start()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            coroutines.Clear(); destroyQueue.Clear();
            pendingLoad = null;
            quit = false;
            Time.timeScale = 1f;
            PlayerPrefs.Load();
            LoadNow(0);
        }

        public static IEnumerable<GameObject> ActiveObjects => objects.Where(g => g.activeInHierarchy).ToList();

        public static GameObject Find(string name) =>
            objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? objects.FirstOrDefault(g => g.name == name);

        internal static void Load(int index, AsyncOperation op) => pendingLoad = (index, op);

        static void LoadNow(int index)
        {
            foreach (var g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) DestroyNow(g);
            sceneIndex = index;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            AwakeAll();
        }

        internal static void AwakeAll()
        {
            foreach (var c in Behaviours().Where(b => !b.awoken).ToList()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (c is not MonoBehaviour b || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls the named message on every component of the object that has it, as Unity does.</summary>
        public static void SendMessage(GameObject target, string message, object arg)
        {
            // Unlike Unity's default RequireReceiver, an object with no such method gets no error
            // logged.
            foreach (var c in target.components.OfType<MonoBehaviour>().ToList()) Send(c, message, arg);
        }

        static void Send(MonoBehaviour c, string message, params object[] args)
        {
            if (c == null) return;
            var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(c.GetType().Name + "." + message + ": " + e.InnerException); }
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours()) if (b.enabled && b.started) Send(b, message);
        }

        /// <summary>Resumes the coroutines whose wait is over; one that yielded null or a wait this frame goes on next frame.</summary>
        static void Resume(Func<object, bool> ready, bool sameFrame)
        {
            foreach (var co in coroutines.ToList())
                if (co.owner == null) coroutines.Remove(co);
                else if ((sameFrame || co.frame < frameCount) && ready(co.waiting) && !co.Step()) coroutines.Remove(co);
        }

        /// <summary>One frame of the fixed step: Start, FixedUpdate (unless time is stopped), bodies moved, Update,
        /// coroutines, LateUpdate, end of frame, then destroys and a pending scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.realtimeSinceStartup += step;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours()) if (b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame, as the fixed step equals the frame step; Unity
                // runs it as many times as fixed steps fit in the frame.
                Each("FixedUpdate");
                foreach (var rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()))
                    if (!rb.isKinematic) rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            Each("Update");
            Resume(w => w is not WaitForEndOfFrame && !(w is CustomYieldInstruction y && y.keepWaiting), false);
            Each("LateUpdate");
            Resume(w => w is WaitForEndOfFrame, true);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingLoad is var (index, op))
            {
                pendingLoad = null;
                LoadNow(index);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        /// <summary>
        /// No OnDestroy is sent, unlike Unity.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            obj.destroyed = true;
            if (obj is Component c && c is not Transform) { c.gameObject.components.Remove(c); return; }
            var g = (GameObject)obj;
            objects.Remove(g);
            g.transform.destroyed = true;
            g.transform.parent = null;
            foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (var comp in g.components) comp.destroyed = true;
        }
    }
}
