// Stand-in for the Unity engine: only the members the mod calls. Real vector and quaternion maths,
// a GameObject/Transform hierarchy with components, prefabs that stay out of the scene, and
// Time.RunFixedStep, which advances time and runs every scene behaviour's FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0f, 0f);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            float half = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // the rotation that turns +z onto forward, keeping +y as close to up as it can
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f);
            r = r.sqrMagnitude < 1e-6f ? Vector3.right : r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, 0.25f * t, (r.y - u.x) / t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        /// <summary>
        /// Unlike Unity, whose float Range can return max itself, this stub never reaches max,
        /// because NextDouble stays below 1.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), angle = Range(0f, 2f * (float)Math.PI), r = (float)Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }
        /// <summary>
        /// This stub builds the rotation by turning +z onto a random direction with +y kept near
        /// up, so the twist about that direction is always the same. Unity's Random.rotation is
        /// uniform over all rotations.
        /// </summary>
        public static Quaternion rotation => Quaternion.LookRotation(onUnitSphere);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; private set; }

        // one physics step: time advances, then every enabled behaviour in the scene runs FixedUpdate
        public static void RunFixedStep()
        {
            fixedTime += fixedDeltaTime;
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                // This stub skips only destroyed or disabled behaviours, since it has no inactive
                // GameObjects. It never runs Update, Start or OnEnable.
                if (behaviour && behaviour.enabled) behaviour.Invoke("FixedUpdate");
            }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Write(string message, LogType type)
        {
            Console.WriteLine(message);
            // The stack trace is always an empty string here, whereas Unity passes the real trace
            // to logMessageReceived handlers.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Write(message?.ToString(), LogType.Log);
        public static void LogWarning(object message) => Application.Write(message?.ToString(), LogType.Warning);
        public static void LogError(object message) => Application.Write(message?.ToString(), LogType.Error);
    }

    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        internal Object Copy() => (Object)MemberwiseClone();

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// This stub destroys at once, like DestroyImmediate, whereas Unity's Destroy waits until
        /// the end of the current frame.
        /// </summary>
        public static void Destroy(Object o) => DestroyImmediate(o);

        public static void DestroyImmediate(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                go.transform.SetParent(null, false);
                Scene.roots.Remove(go);
                foreach (var c in go.GetComponentsInChildren<Component>(true)) c.destroyed = true;
                foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.destroyed = true;
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Scene.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Scene.Enter(copy);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Scene.roots.ToArray().SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();

        public override string ToString() => name;
    }

    // scene bookkeeping: root objects that are not prefabs, and the deep copy that Instantiate makes
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal static void Enter(GameObject root)
        {
            root.isPrefab = false;
            if (!roots.Contains(root)) roots.Add(root);
            // Only Awake runs on entry. Unlike Unity, this stub never calls OnEnable or Start on
            // instantiated behaviours.
            foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true)) behaviour.Invoke("Awake");
        }

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent) copy.transform.SetParent(parent, false);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private non-serialized ones included,
                // whereas Unity's Instantiate copies only serialized fields. Lists and other
                // non-array references stay shared with the source, because RemapValue passes them
                // through unchanged.
                var clone = (Component)c.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children.ToArray()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // points every reference into the copied hierarchy at its copy; arrays and structs are copied
        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.Name == "<gameObject>k__BackingField") continue;
                    field.SetValue(target, RemapValue(field.GetValue(target), map));
                }
            }
        }

        private static object RemapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
                    return copy;
                case ValueType _ when !value.GetType().IsPrimitive && !value.GetType().IsEnum && value.GetType().Namespace != "UnityEngine":
                    Remap(value, map);
                    return value;
                default: return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false)
        {
            Scene.roots.Add(this);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        internal bool inScene => !transform.root.gameObject.isPrefab && !destroyed;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour behaviour) behaviour.Invoke("Awake");
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// The includeInactive flag is ignored, since this stub has no inactive objects, so
        /// children are always searched.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            var found = new List<T>(components.OfType<T>());
            foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
        public override string ToString() => gameObject.name;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal void Invoke(string methodName)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform root => parent ? parent.root : this;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            if (parent) parent.children.Remove(this);
            else Scene.roots.Remove(gameObject);
            parent = newParent;
            if (parent) parent.children.Add(this);
            else if (!gameObject.isPrefab && !gameObject.destroyed) Scene.roots.Add(gameObject);
            // Only position and rotation are kept. Unlike Unity, localScale is never adjusted to
            // keep the world scale.
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parent ? parent.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parent ? parent.InverseTransformPoint(point) : point;
            Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // slab test in the box's own space; returns the distance along the ray, or -1
        internal float Intersect(Ray ray, float maxDistance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = 0f, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > half[i]) return -1f;
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1f;
            }
            // A ray that starts inside the box hits at distance 0 here, because near starts at 0.
            // Unity's Physics.Raycast does not detect a collider that contains the ray origin.
            return near <= maxDistance ? near : -1f;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            float best = float.MaxValue;
            // Only BoxColliders can be hit, and queryTriggerInteraction is ignored, since this
            // stub has no triggers.
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float distance = box.Intersect(ray, maxDistance);
                if (distance < 0f || distance >= best) continue;
                best = distance;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = box };
            }
            return hitInfo.collider;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }
        public void SetInt(string property, int value) => properties[property] = value;
        public int GetInt(string property) => properties.TryGetValue(property, out var v) ? (int)v : 0;
        public void SetColor(string property, Color value) => properties[property] = value;
        public Color GetColor(string property) => properties.TryGetValue(property, out var v) ? (Color)v : default;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor, endColor;
    }

    // animation is presentation: the stand-in plays nothing
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) { }
        /// <summary>
        /// This stub gives 0 for any name, whereas Unity returns -1 for a layer name the Animator
        /// lacks.
        /// </summary>
        public int GetLayerIndex(string layerName) => 0;
    }

    // a bundle file lists one asset name a line; each listed name loads as a blank asset of the asked type
    public class AssetBundle : Object
    {
        private readonly HashSet<string> names;
        private readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        private AssetBundle(IEnumerable<string> names) { this.names = new HashSet<string>(names); }

        public static AssetBundle LoadFromFile(string path) =>
            System.IO.File.Exists(path) ? new AssetBundle(System.IO.File.ReadAllLines(path).Select(l => l.Trim())) { name = System.IO.Path.GetFileName(path) } : null;

        public T LoadAsset<T>(string assetName) where T : Object
        {
            if (!names.Contains(assetName)) return null;
            if (!loaded.TryGetValue((assetName, typeof(T)), out var asset))
            {
                asset = typeof(T) == typeof(GameObject) ? new GameObject(assetName, true) : (Object)Activator.CreateInstance(typeof(T));
                asset.name = assetName;
                loaded[(assetName, typeof(T))] = asset;
            }
            return (T)asset;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        internal TObject result;
        public TObject WaitForCompletion() => result;
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    // the game's addressable content: every key gives a blank prefab named after it
    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) where TObject : Object =>
            new AsyncOperationHandle<TObject> { result = (TObject)(Object)RoR2.GameContent.Load(key.ToString()) };
    }
}

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        /// <summary>
        /// This stub always reports an active server, whereas in Unity's networking it is true only
        /// while a server is running.
        /// </summary>
        public static bool active => true;
    }

    public class NetworkWriter
    {
        private readonly System.IO.MemoryStream stream = new System.IO.MemoryStream();
        private readonly System.IO.BinaryWriter writer;
        public NetworkWriter() { writer = new System.IO.BinaryWriter(stream); }
        public void Write(int value) => writer.Write(value);
        public void Write(float value) => writer.Write(value);
        public void Write(bool value) => writer.Write(value);
        public void Write(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }
        public byte[] ToArray() => stream.ToArray();
    }

    public class NetworkReader
    {
        private readonly System.IO.BinaryReader reader;
        public NetworkReader(byte[] buffer) { reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer)); }
        public int ReadInt32() => reader.ReadInt32();
        public float ReadSingle() => reader.ReadSingle();
        public bool ReadBoolean() => reader.ReadBoolean();
        public Vector3 ReadVector3() => new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
