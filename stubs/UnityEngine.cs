// Stand-in for the Unity engine: the members the game calls, objects and components in memory, and simulated frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool _destroyed;

    static bool Dead(Object o) => o is null || o._destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Destruction happens at once rather than at the end of the frame as in Unity, and a
    /// GameObject's children are not destroyed along with it.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o == null)
        {
            return;
        }
        var g = o as GameObject ?? ((Component)o).gameObject;
        bool whole = o is GameObject;
        foreach (var c in whole ? g._components.ToList() : new List<Component> { (Component)o })
        {
            if (g.activeSelf)
            {
                Engine.Send(c, "OnDisable");
            }
            Engine.Send(c, "OnDestroy");
            c._destroyed = true;
            g._components.Remove(c);
        }
        o._destroyed = true;
        if (whole)
        {
            GameObject._scene.Remove(g);
            g.transform.parent = null;
        }
    }

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        // Only the original's own components are copied, not its children, and the copy is always
        // active and woken even when the original is inactive, unlike in Unity.
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.parent = parent;
        var parts = original._components.Skip(1).Select(c => copy.Attach((Component)Activator.CreateInstance(c.GetType()))).ToList();
        for (int i = 0; i < parts.Count; i++)
        {
            for (var t = parts[i].GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(original._components[i + 1]);
                    int at = original._components.IndexOf(value as Component);
                    f.SetValue(parts[i], ReferenceEquals(value, original) ? copy : at > 0 ? copy._components[at] : value);
                }
            }
        }
        parts.ForEach(Engine.Wake);
        return copy;
    }

    /// <summary>
    /// Only each object's own active flag is checked, not its parents' flags as Unity's
    /// activeInHierarchy does.
    /// </summary>
    public static T[] FindObjectsOfType<T>() => GameObject._scene.Where(g => g.activeSelf).SelectMany(g => g._components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> _scene = new();
    internal readonly List<Component> _components = new();
    public string name;
    public string tag = "Untagged";
    public bool activeSelf = true;
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        _scene.Add(this);
    }

    public GameObject gameObject => this;
    /// <summary>
    /// Only the flag changes here, while Unity would also send OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    internal Component Attach(Component c)
    {
        c.gameObject = this;
        _components.Add(c);
        return c;
    }
    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// A message that no component handles is silently dropped, while Unity logs an error by
    /// default.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => _components.ToList().ForEach(c => Engine.Send(c, methodName, value));
    public static GameObject FindGameObjectWithTag(string tag) => _scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
}

public class Component : Object
{
    internal bool _started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine._coroutines.Add(routine);
        }
    }
}

public class Transform : Component, IEnumerable
{
    readonly List<Transform> _children = new();
    Transform _parent;
    public Vector3 position;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get => _parent;
        set
        {
            _parent?._children.Remove(this);
            _parent = value;
            value?._children.Add(this);
        }
    }

    public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
}

public static class Time
{
    /// <summary>
    /// deltaTime stays 0.02 whatever the timeScale, unlike Unity, where it is scaled. Engine.Frame
    /// applies timeScale itself.
    /// </summary>
    public static float time, timeScale = 1, deltaTime = 0.02f;
}

public static class Physics
{
    public static Vector3 gravity = new(0, -9.81f, 0);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Log(message);
}

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public class Camera : Component
{
    public bool orthographic;
    public float orthographicSize;
}

public class Rigidbody2D : Component
{
    public bool simulated;
}

public class Collider2D : Component { }
public class Texture2D : Object { }
public class ScriptableObject : Object { }

public class AudioSource : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

public class WaitUntil(Func<bool> predicate)
{
    internal bool Waiting => !predicate();
}

public class SerializeField : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public enum RuntimeInitializeLoadType { BeforeSceneLoad }
public class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { } }

/// The engine's own loop: its start, the messages it sends and its frames.
public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<IEnumerator> _coroutines = new();

    public static void Start()
    {
        Time.time = 0;
        Time.timeScale = 1;
        foreach (var m in typeof(Engine).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)))
        {
            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
            {
                m.Invoke(null, null);
            }
        }
    }

    public static void Frame()
    {
        float step = Time.deltaTime * Time.timeScale;
        Time.time += step;
        for (Component[] fresh; (fresh = Object.FindObjectsOfType<Component>().Where(c => !c._started).ToArray()).Length > 0;)
        {
            foreach (var c in fresh)
            {
                c._started = true;
                Send(c, "Start");
            }
        }
        Array.ForEach(Object.FindObjectsOfType<Component>(), c => Send(c, "Update"));
        DG.Tweening.Tweener.Step(step);
        Array.ForEach(Object.FindObjectsOfType<Component>(), c => Send(c, "LateUpdate"));
        // Coroutines resume after LateUpdate here, while Unity resumes them after Update and
        // before LateUpdate.
        foreach (var r in _coroutines.ToList())
        {
            if (!(r.Current is WaitUntil w && w.Waiting) && !r.MoveNext())
            {
                _coroutines.Remove(r);
            }
        }
    }

    internal static void Wake(Component c)
    {
        Send(c, "Awake");
        Send(c, "OnEnable");
    }

    internal static void Send(Component c, string message, object value = null)
    {
        var m = c.GetType().GetMethod(message, Members);
        try
        {
            m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }
}
