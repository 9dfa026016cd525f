// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's scripts
// and the start call, written from those callers, enough for the scripts to run as their comments say.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    string ownName;

    public virtual string name { get => ownName; set => ownName = value; }

    /// <summary>
    /// A clone of the object with its children and components, placed, turned and active.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = original.Copy(null);
        clone.name = original.name + "(Clone)";
        clone.transform.position = position;
        clone.transform.eulerAngles = rotation.eulerAngles;
        // The clone is always made active here, unlike Unity, where a clone of an inactive
        // original stays inactive.
        clone.SetActive(true);
        return clone;
    }

    public static void Destroy(Object obj)
    {
        // Objects go at once and get no OnDestroy, unlike Unity, which calls OnDestroy and removes
        // them at the end of the frame; a Component, which Unity would remove alone, fails this
        // cast.
        GameObject gone = (GameObject)obj;
        foreach (MonoBehaviour script in gone.LiveScripts())
        {
            script.Send("OnDisable");
        }
        foreach (GameObject each in gone.Tree())
        {
            each.destroyed = true;
            Engine.objects.Remove(each);
            Engine.scripts.RemoveAll(s => s.gameObject == each);
            Engine.invokes.RemoveAll(i => i.target.gameObject == each);
        }
    }

    public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).transform.root.gameObject.kept = true;

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true, destroyed, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        List<MonoBehaviour> before = LiveScripts();
        active = value;
        List<MonoBehaviour> after = LiveScripts();
        foreach (MonoBehaviour script in before.Except(after))
        {
            script.Send("OnDisable");
        }
        foreach (MonoBehaviour script in after.Except(before))
        {
            script.Enable();
        }
    }

    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).FirstOrDefault();

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour script)
        {
            Engine.scripts.Add(script);
            if (activeInHierarchy)
            {
                script.Enable();
            }
        }
        return component;
    }

    internal List<GameObject> Children() => Engine.objects.Where(o => o.transform.parent == transform).ToList();

    internal List<GameObject> Tree() => Children().SelectMany(c => c.Tree()).Prepend(this).ToList();

    internal List<MonoBehaviour> LiveScripts() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    /// <summary>
    /// Copies this object, inactive, with its children and its components with their field
    /// values.
    /// </summary>
    internal GameObject Copy(Transform parent)
    {
        GameObject copy = new GameObject(name) { active = false };
        copy.transform.parent = parent;
        copy.transform.position = transform.position;
        copy.transform.eulerAngles = transform.eulerAngles;
        foreach (Component component in components)
        {
            // All fields, private ones too, are copied as they stand, so references still point
            // into the original, unlike Unity, which copies serialized fields and points
            // references within the copied hierarchy at the clone.
            copy.Attach(component.Clone());
        }
        foreach (GameObject child in Children())
        {
            child.Copy(copy.transform).active = child.active;
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position, eulerAngles;
    public Transform parent;

    /// <summary>
    /// Positions and angles here are world values that do not follow the parent, and the local
    /// angles are the same as the world ones, unlike Unity, where a child moves and turns with its
    /// parent.
    /// </summary>
    public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

    public Transform root => parent == null ? this : parent.root;

    /// <summary>
    /// Yaw about Y, then pitch about X; 0,0,0 faces +Z and a positive pitch looks down.
    /// </summary>
    public Vector3 forward
    {
        get
        {
            double pitch = eulerAngles.x * Math.PI / 180, yaw = eulerAngles.y * Math.PI / 180;
            return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
        }
    }
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Engine.clock + time, repeatRate));

    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

    internal void Enable()
    {
        if (!awoken)
        {
            awoken = true;
            Send("Awake");
        }
        Send("OnEnable");
    }

    /// <summary>
    /// Calls the script's method of that name, private ones too, where the script declares it.
    /// </summary>
    internal void Send(string message)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

/// <summary>
/// Not Unity's API: what the host needs to build scenes and run frames.
/// </summary>
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    internal static List<(MonoBehaviour target, string method, double due, float rate)> invokes = new();
    internal static double clock;

    /// <summary>
    /// Builds the scene of the given name; set by the start.
    /// </summary>
    public static Action<string> Builder;

    /// <summary>
    /// Start for new scripts, the player's input if any, Update for all active ones, then the
    /// scaled clock and due invokes, then a pending scene load.
    /// </summary>
    public static void Frame(float seconds, Action input = null)
    {
        foreach (MonoBehaviour script in scripts.ToList().Where(s => !s.started && s.gameObject.activeInHierarchy))
        {
            script.started = true;
            script.Send("Start");
        }
        input?.Invoke();
        foreach (MonoBehaviour script in scripts.ToList())
        {
            if (script.started && script.gameObject.activeInHierarchy)
            {
                script.Send("Update");
            }
        }
        clock += seconds * Time.timeScale;
        for (var due = Due(); due.target != null; due = Due())
        {
            invokes.Remove(due);
            if (due.rate > 0)
            {
                invokes.Add((due.target, due.method, due.due + due.rate, due.rate));
            }
            due.target.Send(due.method);
        }
        string scene = SceneManager.pending;
        if (scene != null)
        {
            Load(scene);
        }
    }

    static (MonoBehaviour target, string method, double due, float rate) Due() => invokes.Where(i => i.due <= clock).OrderBy(i => i.due).FirstOrDefault();

    /// <summary>
    /// Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.
    /// </summary>
    public static void Load(string scene)
    {
        foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
        {
            Object.Destroy(root);
        }
        SceneManager.pending = null;
        SceneManager.active = scene;
        Builder(scene);
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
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

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public float magnitude => (float)Math.Sqrt(Dot(this, this));
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => new Quaternion();

    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);

    /// <summary>
    /// The max is never reached here, unlike Unity, where the float overload includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Time
{
    public static float timeScale = 1;
}

public enum KeyCode
{
    F
}

public static class Input
{
    public static Vector3 acceleration;

    /// <summary>
    /// The keys held down this frame; set by the host.
    /// </summary>
    public static HashSet<KeyCode> held = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => held.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum NetworkLogLevel
{
    Full
}

public static class Network
{
    public static NetworkLogLevel logLevel;
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// The required type is ignored here, unlike Unity, where AddComponent also adds the required
    /// component.
    /// </summary>
    public RequireComponent(Type requiredComponent)
    {
    }
}

/// <summary>
/// Keeps each key's number in a plain text file in the working folder, one "key=value" a line.
/// </summary>
public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";

    static Dictionary<string, int> Read()
    {
        return System.IO.File.Exists(FileName)
            ? System.IO.File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
    }

    public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

    public static void SetInt(string key, int value)
    {
        Dictionary<string, int> values = Read();
        values[key] = value;
        System.IO.File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
    }

    public static void DeleteAll() => System.IO.File.Delete(FileName);
}

public class AudioSource : Component
{
    public float volume = 1;

    /// <summary>
    /// No sound is played here, only the object's name logged, unlike Unity.
    /// </summary>
    public void Play() => Debug.Log("Sound: " + name);
}

public class Animator : Component
{
}

public class Camera : Component
{
    /// <summary>
    /// The first camera on an active object is returned whatever its tag, unlike Unity, which
    /// returns the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
}

public class Collider : Component
{
}

public class CapsuleCollider : Collider
{
    public float radius;
}

public struct RaycastHit
{
    public Collider collider;
}

public static class Physics
{
    /// <summary>
    /// The nearest active collider, a sphere of its radius, that the ray enters ahead of its
    /// origin; one around the origin is not hit.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
    {
        float length = direction.magnitude, nearest = float.MaxValue;
        hit = new RaycastHit();
        // Only CapsuleColliders are tested, each as a sphere of its radius with its height
        // ignored, unlike Unity, which tests every collider by its real shape.
        foreach (CapsuleCollider sphere in Object.FindObjectsOfType<CapsuleCollider>())
        {
            Vector3 toCenter = sphere.transform.position - origin;
            float along = Vector3.Dot(toCenter, direction) / length, centerSquared = Vector3.Dot(toCenter, toCenter);
            float inside = sphere.radius * sphere.radius - (centerSquared - along * along);
            float enter = along - (float)Math.Sqrt(Math.Max(inside, 0));
            if (centerSquared > sphere.radius * sphere.radius && inside >= 0 && enter > 0 && enter < nearest)
            {
                nearest = enter;
                hit.collider = sphere;
            }
        }
        return hit.collider != null;
    }
}

/// <summary>
/// There is no Java VM here: a call that asks for an AndroidJavaObject gets a new one, any other
/// gets nothing.
/// </summary>
public class AndroidJavaObject
{
    public T Call<T>(string methodName, params object[] args) => Result<T>();

    protected static T Result<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className)
    {
    }

    public T GetStatic<T>(string fieldName) => Result<T>();

    public T CallStatic<T>(string methodName, params object[] args) => Result<T>();
}
