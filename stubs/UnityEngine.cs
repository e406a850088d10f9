// Stand-in for the game engine's core (UnityEngine): the object tree, cloning, behaviours,
// coroutines and a frame loop that the host program runs. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Clones the whole subtree with its components; fields that point inside it point at the
        // clone's counterparts. Like the engine, listeners added at run time are not copied, nor
        // are an app script's private fields.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    object value = f.GetValue(source);
                    if (!engine && value != null && !f.FieldType.IsValueType && !(value is string) && !(value is Object) && !(value is IList))
                        continue;
                    f.SetValue(copy, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object c) ? c : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        string objectName;

        public bool activeSelf { get; internal set; } = true;
        public RectTransform transform { get; }

        /// <summary>
        /// Unity's constructor gives a plain Transform, but this one always attaches a
        /// RectTransform, so every object here has anchoredPosition and sizeDelta.
        /// </summary>
        public GameObject(string name)
        {
            objectName = name;
            transform = (RectTransform)Attach(new RectTransform());
            roots.Add(this);
        }

        public override string name { get => objectName; set => objectName = value; }
        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Inactive objects and what lies under them are left out, as the engine does.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : class
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components)
                if (c is T t)
                    found.Add(t);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public RectTransform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (worldPositionStays && this is RectTransform rt)
            {
                Vector3 world = rt.position;
                Vector3 under = newParent is RectTransform p ? p.position : Vector3.zero;
                rt.anchoredPosition = new Vector2(world.x - under.x, world.y - under.y);
            }
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                GameObject.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else
                GameObject.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Unity offsets rect by the pivot, so with its default centre pivot rect.x is minus half
        /// the width; here rect always starts at 0,0.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);

        // The anchored positions summed up the tree.
        public Vector3 position
        {
            // Unity's position for a RectTransform also depends on scale, anchors, pivot and
            // parent size. Here those are ignored, so both this value and the keep-in-place step
            // of SetParent are plain sums of anchoredPosition.
            get
            {
                Vector2 sum = anchoredPosition;
                for (Transform t = parent; t != null; t = t.parent)
                    if (t is RectTransform r)
                        sum += r.anchoredPosition;
                return sum;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs until the next plain yield; a yielded IEnumerator runs to its end first.
        internal bool Step()
        {
            lastFrame = Time.frameCount;
            while (stack.Count > 0 && !stopped)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (stopped)
                    break;
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                return true;
            }
            return false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (co.Step())
                Engine.coroutines.Add(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if (co.owner == this)
                    co.stopped = true;
            Engine.coroutines.RemoveAll(co => co.owner == this);
        }
    }

    // The stand-in's own entry: the host program runs frames and resets the scene.
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            GameObject.roots.Clear();
            coroutines.Clear();
            Input.EndFrame();
            Time.frameCount = 0;
        }

        // One frame: Update, then coroutines, then LateUpdate, on active and enabled behaviours.
        public static void RunFrame(float deltaTime)
        {
            // Unity also sends Awake, OnEnable and Start, on AddComponent or Instantiate and
            // before the first Update. The stub sends only Update and LateUpdate, so no setup
            // method runs by itself.
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Send("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.lastFrame == Time.frameCount)
                    continue;
                if (!co.owner.gameObject.activeInHierarchy || !co.Step())
                    coroutines.Remove(co);
            }
            Send("LateUpdate");
            Input.EndFrame();
        }

        static void Send(string message)
        {
            var targets = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.roots.ToArray())
                targets.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
            foreach (MonoBehaviour b in targets)
            {
                if (!b.isActiveAndEnabled)
                    continue;
                var key = (b.GetType(), message);
                if (!messages.TryGetValue(key, out MethodInfo m))
                    messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                m?.Invoke(b, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static int frameCount;
    }

    // Holds what the host set for the current frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseUp;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only button 0 can report a release here, while Unity reports the other buttons too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static void PressKey(KeyCode key) { down.Add(key); up.Add(key); }
        public static void ReleaseMouse() { mouseUp = true; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseUp = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and Screen.height are read-only and come from the window; here they
        /// are assignable fields starting at 1920 by 1080.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        /// <summary>
        /// This is null unless assigned, whereas Unity fills it with a folder for each platform.
        /// </summary>
        public static string persistentDataPath;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output rather than to Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        static bool Near(float p, float q) => Math.Abs(p - q) < 1e-5f;
        public static bool operator ==(Color p, Color q) => Near(p.r, q.r) && Near(p.g, q.g) && Near(p.b, q.b) && Near(p.a, q.a);
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override bool Equals(object o) => o is Color c && c == this;
        /// <summary>
        /// Every colour hashes to 0 here, so colours used as dictionary or set keys all share one
        /// bucket; Unity hashes the four components.
        /// </summary>
        public override int GetHashCode() => 0;
        public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color c) => Byte(c.r) + Byte(c.g) + Byte(c.b);
        static string Byte(float f) => ((int)Math.Round(Mathf.Clamp01(f) * 255f)).ToString("X2");
    }

    public enum KeyCode
    {
        Backspace = 8,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class Sprite : Object { }

    /// <summary>
    /// The header text is dropped here, while Unity's HeaderAttribute keeps it in a header field
    /// for the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    // The app's scripts name this namespace; the stand-in loads no scenes.
    public static class SceneManager { }
}
