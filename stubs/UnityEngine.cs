// Stand-in for the Unity engine (UnityEngine): the members the scripts call, plus Engine, the host's part. It renders
// nothing; colliders are boxes along the world axes; a rigidbody only moves (no gravity); rotations have no roll.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine;
#pragma warning disable CS0660, CS0661

public class Object
{
    public string name;
    internal bool destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    internal Object Copy() => (Object)MemberwiseClone();
    public static void Destroy(Object obj, float t = 0f) => Engine.Later(t, () => { if (obj) Engine.Log(obj.name + " destroyed"); Engine.Kill(obj); });
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
    public static T[] FindObjectsOfType<T>() => Engine.Components<T>().ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    public void Invoke(string methodName, float time) => Engine.Later(time, () => { if (this) Engine.Call(this, methodName); });
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal List<Component> components = new();
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
    /// <summary>
    /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the object's
    /// behaviours, and Awake on first activation.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// Unity runs Awake and OnEnable on a new behaviour during AddComponent when the object is
    /// active; this stub leaves Awake to the next Frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this, name = name }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Searches inactive children too; Unity's parameterless form skips components on inactive
    /// GameObjects.
    /// </summary>
    public T GetComponentInChildren<T>() => Engine.Tree(this).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    public T GetComponentInParent<T>() => GetComponent<T>() != null || transform.parent == null ? GetComponent<T>() : transform.parent.gameObject.GetComponentInParent<T>();
    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
}

public class Transform : Component
{
    Transform parentTransform;
    internal List<Transform> children = new();
    public Vector3 localPosition, localScale = new(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent
    {
        get => parentTransform;
        // Keeps localPosition, so the world position changes with the new parent; Unity's parent
        // setter keeps the world position instead.
        set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
    }
    public Transform root => parent == null ? this : parent.root;
    public Vector3 position
    {
        // Ignores localScale: Unity's world position includes the parents' scale, while here only
        // their position and rotation count.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
    }
    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
    }
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
}

public class ScriptableObject : Object { }
public class Sprite : Object { }
public class Light : Behaviour { public Color color; }

public class Material : Object
{
    Dictionary<string, Color> colors = new();
    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.GetValueOrDefault(name);
}

public static class RenderSettings
{
    public static Material skybox;
    public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
}

public class Animator : Behaviour
{
    // What each trigger's clip calls by its events: data of the scene, run a frame later.
    public Dictionary<string, string[]> clipEvents = new();
    public void SetTrigger(string name)
    {
        Engine.Log($"{gameObject.name} animator: {name}");
        if (clipEvents.TryGetValue(name, out var methods))
            Engine.Later(Time.deltaTime, () => { if (this) foreach (var m in methods) Engine.Send(gameObject, m); });
    }
}

public class ParticleSystem : Component
{
    public void Play() => Engine.Log($"{gameObject.name} particles play");
    public void Stop() => Engine.Log($"{gameObject.name} particles stop");
}

public class Collider : Behaviour
{
    public bool isTrigger;
    public Vector3 size = new(1, 1, 1);
    internal float Half(int k) => size[k] * transform.localScale[k] / 2;
}

public enum ForceMode { Impulse }
public class Collision { }

public class Rigidbody : Component
{
    internal Vector3 velocity;
    /// <summary>
    /// Adds force straight to velocity whatever the mode; in Unity, Impulse changes velocity by
    /// force divided by the mass.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

public struct RaycastHit
{
    public Collider collider;
    public Transform transform => collider.transform;
}

public static class Physics
{
    /// <summary>
    /// Keeps the nearest hit by shrinking maxDistance. A collider that contains the origin is hit
    /// at distance 0 here, while Unity's Raycast does not detect colliders the ray starts inside.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        foreach (var c in Engine.Components<Collider>().Where(c => c.enabled && (layerMask >> c.gameObject.layer & 1) != 0))
        {
            float near = 0, far = maxDistance;
            for (int k = 0; k < 3; k++)
            {
                float p = c.transform.position[k] - origin[k], a = (p - c.Half(k)) / direction[k], b = (p + c.Half(k)) / direction[k];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near <= far) { maxDistance = near; hitInfo.collider = c; }
        }
        return hitInfo.collider != null;
    }
}

public struct LayerMask
{
    public static string[] layerNames = { "Default" };   // project settings, set by the host
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
    public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new();
    public static Vector3 up => new(0, 1, 0);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-6f ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
        Distance(current, target) <= maxDistanceDelta ? target : current + (target - current).normalized * maxDistanceDelta;
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);
    internal Quaternion Inverse() => new(-x, -y, -z, w);
    static Quaternion Turn(Vector3 axis, float degrees) { float h = degrees * MathF.PI / 360; var a = axis * MathF.Sin(h); return new(a.x, a.y, a.z, MathF.Cos(h)); }
    static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
    static Vector3 Angles(Vector3 f) => new(Degrees(-MathF.Asin(Math.Clamp(f.normalized.y, -1f, 1f))), Degrees(MathF.Atan2(f.x, f.z)), 0);
    // Unity's order: z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Turn(new(0, 1, 0), y) * Turn(new(1, 0, 0), x) * Turn(new(0, 0, 1), z);
    /// <summary>
    /// upwards is ignored; in Unity it sets the roll.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => Euler(Angles(forward).x, Angles(forward).y, 0);
    public Vector3 eulerAngles => Angles(this * new Vector3(0, 0, 1));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v) { var r = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse(); return new(r.x, r.y, r.z); }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color Lerp(Color c, Color d, float t) { t = Math.Clamp(t, 0f, 1f); return new(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t); }
    public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public static float Min(float a, float b) => Math.Min(a, b);
    /// <summary>
    /// When a equals b this divides by zero, giving 0, 1 or NaN; Unity returns 0.
    /// </summary>
    public static float InverseLerp(float a, float b, float value) => Math.Clamp((value - a) / (b - a), 0f, 1f);
}

/// <summary>
/// A fixed 0.02 every frame, where Unity measures each frame's real duration.
/// </summary>
public static class Time { public static float deltaTime = 0.02f, time; }

public static class Application
{
    public static event Action quitting;
    public static void Quit() { Engine.Log("application quits"); quitting?.Invoke(); }
}

public class SerializeField : Attribute { }
public class ColorUsageAttribute(bool showAlpha, bool hdr) : Attribute { }
public class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; }

// The host's part: build settings, scene loads, frames, messages, timers, and a log of what the engine did.
public static class Engine
{
    public static List<string> log = new();
    public static List<Action> buildScenes = new();
    internal static List<GameObject> objects = new();
    static List<(float due, Action act)> later = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Log(string line) => log.Add(line);
    internal static void Later(float delay, Action act) => later.Add((Time.time + delay, act));
    internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(t => Tree(t.gameObject)).Prepend(g);
    internal static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();
    internal static List<T> Components<T>() => Active().SelectMany(g => g.components).OfType<T>().ToList();

    public static void Load(int sceneBuildIndex)
    {
        objects.ToList().ForEach(Kill);
        later.Clear();
        touching.Clear();
        InputAction.enabledActions.Clear();
        Log($"scene {sceneBuildIndex} loads");
        buildScenes[sceneBuildIndex]();
    }

    // A prefab is an asset, not an object of the scene.
    public static GameObject Prefab(GameObject g) { objects.RemoveAll(Tree(g).Contains); return g; }

    // The player performs an input action.
    public static void Perform(string actionName) =>
        InputAction.enabledActions.Where(a => a.name == actionName).ToList().ForEach(a => a.Perform());

    // A frame begins with the player's input, as in Unity.
    public static void Frame(Action input = null)
    {
        Time.time += Time.deltaTime;
        input?.Invoke();
        foreach (var b in Components<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
        foreach (var b in Components<MonoBehaviour>().Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
        foreach (var b in Components<MonoBehaviour>()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");

        Components<Rigidbody>().ForEach(r => r.transform.position += r.velocity * Time.deltaTime);
        var cs = Components<Collider>().Where(c => c.enabled).ToList();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
                if (Enumerable.Range(0, 3).All(k => Math.Abs(cs[i].transform.position[k] - cs[j].transform.position[k]) < cs[i].Half(k) + cs[j].Half(k))
                    && now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j])))
                    Touch(cs[i], cs[j], "Enter");
        // A collider disabled, deactivated or destroyed leaves without a message.
        cs = Components<Collider>().Where(c => c.enabled).ToList();
        foreach (var (a, b) in touching.Except(now).Where(p => cs.Contains(p.Item1) && cs.Contains(p.Item2)).ToList()) Touch(a, b, "Exit");
        touching = now;

        foreach (var l in later.Where(l => l.due <= Time.time + 1e-4f).ToList()) { later.Remove(l); Guard(l.act); }
    }

    static void Touch(Collider a, Collider b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        Send(a.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)b : new Collision());
        Send(b.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)a : new Collision());
    }

    internal static void Send(GameObject g, string method, params object[] args) => g.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, method, args));

    internal static void Call(MonoBehaviour b, string method, params object[] args)
    {
        var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null && b) Guard(() => m.Invoke(b, args));
    }

    // As in Unity, an exception in a script is logged and the frame goes on.
    static void Guard(Action act)
    {
        try { act(); }
        catch (Exception e) { Log("error: " + (e.InnerException ?? e).Message); }
    }

    internal static void Kill(Object o)
    {
        if (!o) return;
        o.destroyed = true;
        if (o is Component c) c.gameObject.components.Remove(c);
        if (o is not GameObject g) return;
        foreach (var x in Tree(g).ToList()) { x.destroyed = true; x.components.ForEach(k => k.destroyed = true); objects.Remove(x); }
        g.transform.parent = null;
    }

    // The clone's fields and lists that pointed into the original point at the matching part of the clone.
    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = Tree(original).SelectMany(g => g.components.Prepend<Object>(g)).ToDictionary(o => o, o => o.Copy());
        object Map(object o) => o is Object k && map.TryGetValue(k, out var m) ? m : o;
        foreach (var c in map.Values)
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is IList list && list is not Array)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var x in list) copy.Add(Map(x));
                        f.SetValue(c, copy);
                    }
                    else f.SetValue(c, Map(f.GetValue(c)));
        var clone = (GameObject)map[original];
        objects.AddRange(map.Values.OfType<GameObject>());
        Log((clone.name += "(Clone)") + " instantiated");
        clone.transform.parent = null;
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }
}
