// Stand-in for the Unity engine's core module (UnityEngine): only the types and members that
// src/ uses, plain but working. Objects, game objects with components, transforms, the
// lifecycle messages (run by the frame loop in UnityEngine.PlayerLoop.cs), math types,
// PlayerPrefs, Debug to the console, renderers, animator and audio that keep their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The bounds are dropped here; Unity's RangeAttribute keeps them as its min and max fields for
    /// the Inspector slider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Cloner.Instantiate(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Cloner.Instantiate(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Cloner.Instantiate(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Cloner.Instantiate(original, parent, position, rotation); }
        public static void Destroy(Object obj, float t = 0f) { PlayerLoop.Destroy(obj, t); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return PlayerLoop.SceneObjects(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] string tagName = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = types.Contains(typeof(RectTransform));
            AttachComponent(rect ? new RectTransform() : new Transform());
            PlayerLoop.AddRoot(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(t);
        }

        GameObject(GameObject like, bool detached)
        {
            name = like.name;
            tagName = like.tagName;
            layer = like.layer;
            activeFlag = like.activeFlag;
        }
        internal static GameObject CopyOf(GameObject like) { return new GameObject(like, true); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (transform.parentT == null || transform.parentT.go.activeInHierarchy); } }
        public bool CompareTag(string t) { return tagName == t; }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            var before = Subtree().Select(g => g.activeInHierarchy).ToList();
            activeFlag = value;
            PlayerLoop.Shown(this, value);
            int i = 0;
            foreach (GameObject g in Subtree().ToList())
            {
                bool was = before[i++];
                if (was != g.activeInHierarchy) PlayerLoop.ActivationChanged(g, g.activeInHierarchy);
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform c in transform.children.ToList())
                foreach (GameObject g in c.go.Subtree()) yield return g;
        }

        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>(GetComponents<T>());
            foreach (Transform c in transform.children)
                if (includeInactive || c.go.activeInHierarchy) found.AddRange(c.go.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }
        /// <summary>
        /// Every ancestor is searched whatever its activity, while Unity's GetComponentInParent
        /// without includeInactive skips inactive game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { PlayerLoop.Message(this, methodName, value, true); }
        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (GameObject g in Subtree().Where(g => g.activeInHierarchy).ToList()) PlayerLoop.Message(g, methodName, value, false);
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.SceneObjects(false).FirstOrDefault(g => g.name == name || (name.Contains("/") && g.Path().EndsWith(name)));
        }
        /// <summary>
        /// An undefined tag simply finds nothing here, while Unity throws for a tag that the
        /// project does not define.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return PlayerLoop.SceneObjects(false).FirstOrDefault(g => g.tagName == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return PlayerLoop.SceneObjects(false).Where(g => g.tagName == tag).ToArray(); }

        public string Path() { return transform.parentT == null ? name : transform.parentT.go.Path() + "/" + name; }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object value = null) { go.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                PlayerLoop.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && go.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    internal interface IWait { bool IsDone { get; } }
    public class AsyncOperation : YieldInstruction, IWait
    {
        internal volatile bool finished;
        public bool isDone { get { return finished; } }
        bool IWait.IsDone { get { return finished; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
        public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalised(); } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalised(); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
        }

        public Vector3 TransformPoint(Vector3 local) { return position + rotation * Vector3.Scale(lossyScale, local); }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (world - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == this) return;
            Vector3 world = position;
            Quaternion worldRot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else PlayerLoop.RemoveRoot(go);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
            else PlayerLoop.AddRoot(go);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRot;
            }
            if (wasActive != go.activeInHierarchy)
                foreach (GameObject g in go.Subtree().ToList()) PlayerLoop.ActivationChanged(g, g.activeInHierarchy);
        }

        /// <summary>
        /// A root transform keeps its place here, while Unity also reorders root objects within the
        /// scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = parentT != null ? parentT.children : null;
            if (list == null) return;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
        public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.x / b.x, a.y / b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override bool Equals(object o) { return o is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        internal Quaternion Normalised()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            // Unity's order: z, then x, then y.
            return AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
        }
        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
        public Vector3 eulerAngles
        {
            get
            {
                double sinX = 2 * (w * x - y * z);
                double ex = Math.Abs(sinX) >= 1 ? Math.PI / 2 * Math.Sign(sinX) : Math.Asin(sinX);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }
        static float Wrap(double radians) { float d = (float)(radians * 180 / Math.PI); d %= 360; return d < 0 ? d + 360 : d; }
        /// <summary>
        /// Prints the Euler angles in degrees, while Unity's Quaternion.ToString prints the four
        /// components x, y, z and w.
        /// </summary>
        public override string ToString() { return eulerAngles.ToString(); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color grey { get { return gray; } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static bool operator ==(Color x, Color y) { return Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && this == c; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
        public static float DeltaAngle(float current, float target) { float d = Repeat(target - current, 360f); return d > 180f ? d - 360f : d; }
        public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Gives the last frame's delta, while Unity's fixedDeltaTime is its own fixed step, 0.02
        /// seconds unless set.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; internal set; }
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// Counts from when the Time class is first initialised in this process, not from the start
        /// of the application as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public static class Debug
    {
        public static void Log(object message) { PlayerLoop.Print("log", message); }
        public static void LogError(object message) { PlayerLoop.Print("error", message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, while Unity writes
        /// PlayerPrefs to disk so they outlast the application.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version { get { return PlayerLoop.Version; } }
        /// <summary>
        /// Always reports the local area network whatever the device's connection, while Unity
        /// reports the actual reachability, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static void OpenURL(string url) { PlayerLoop.Print("open url", url); }
        /// <summary>
        /// Only prints and raises PlayerLoop.QuitRequested, while in a built player Unity closes
        /// the application.
        /// </summary>
        public static void Quit() { PlayerLoop.Print("quit", "the application quits"); PlayerLoop.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return PlayerLoop.DeviceId; } }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// An axis not set in axes reads as 0 here, while Unity throws when the axis is not defined
        /// in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        /// <summary>
        /// Always the whole screen, while Unity's pixelRect follows the camera's normalized
        /// viewport rect.
        /// </summary>
        public Rect pixelRect { get { return new Rect(0, 0, PlayerLoop.ScreenWidth, PlayerLoop.ScreenHeight); } }
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Every camera is treated as orthographic and unrotated, and z is added to the
            // camera's own z; Unity also handles perspective cameras and rotation.
            float h = orthographicSize * 2, w = h * PlayerLoop.ScreenWidth / PlayerLoop.ScreenHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * w, p.y + (v.y - 0.5f) * h, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / PlayerLoop.ScreenWidth, s.y / PlayerLoop.ScreenHeight, s.z));
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class Renderer : Behaviour
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public SpriteMaskInteraction maskInteraction;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";
        /// <summary>
        /// Any parameter name is stored and read back, while Unity only sets parameters defined in
        /// the animator controller and warns about others; nothing is animated.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        /// <summary>
        /// Only records the state name; no animation runs, unlike Unity's Animator.Play.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool playOnAwake;
        bool playing;
        public bool isPlaying { get { return playing && enabled; } }
        /// <summary>
        /// No sound is made and playing never ends by itself, while Unity's isPlaying turns false
        /// once a non-looping clip finishes.
        /// </summary>
        public void Play() { if (enabled) playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Does nothing here, while Unity plays the clip once over this source at its volume.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        /// <summary>
        /// Empty here, while Unity computes vertex normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are fixed in this array, while Unity reads them from the project's tag and
        /// layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "WallCollider", "Wall", "Task", "Interact", "Mask", "Ghost" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
        }
    }

    public static class GUI
    {
        static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
        /// <summary>
        /// Prints only when the text at this x and y changes, while Unity draws the label on every
        /// OnGUI call; width and height are ignored.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            string key = position.x + "," + position.y;
            if (shown.TryGetValue(key, out string last) && last == text) return;
            shown[key] = text;
            PlayerLoop.Print("label", text);
        }
    }

    public class TextEditor
    {
        public string text = "";
        bool selected;
        public void SelectAll() { selected = true; }
        /// <summary>
        /// Prints the text instead of putting it on the system clipboard as Unity does; without
        /// SelectAll first nothing happens.
        /// </summary>
        public void Copy()
        {
            if (!selected) return;
            PlayerLoop.Print("copied", text);
        }
    }

    // The device's share sheet: records the intent's extras and prints what is shared.
    public class AndroidJavaObject
    {
        internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public AndroidJavaObject(string className, params object[] args) { }
        /// <summary>
        /// A string field gives back its own name, and any other field a new object named after it,
        /// instead of the Java field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(fieldName);
        }
        public T Call<T>(string methodName, params object[] args)
        {
            // Only putExtra has an effect, recording the extra; every call returns this object
            // instead of calling into Java.
            if (methodName == "putExtra") extras[(string)args[0]] = args[1];
            return (T)(object)this;
        }
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args[0] is AndroidJavaObject chooser)
                PlayerLoop.Print("share", string.Join(" | ", chooser.extras.Values));
        }
        /// <summary>
        /// Whatever the method name, returns a new chooser that copies the first argument's extras,
        /// so the startActivity call above can print them.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            var chooser = new AndroidJavaObject("chooser");
            foreach (var e in ((AndroidJavaObject)args[0]).extras) chooser.extras[e.Key] = e.Value;
            return (T)(object)chooser;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { PlayerLoop.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { name = PlayerLoop.SceneName }; }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }
}
