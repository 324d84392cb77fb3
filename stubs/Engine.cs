// A plain stand-in for the Unity engine, not Unity itself: its objects and its frame loop, with only
// what the game's scripts and the iTween replacement call, plus the host API (Host) that the example
// uses in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public override string ToString() => name;

    public static void Destroy(Object o, float t = 0)
    {
        if (t > 0) Host.Later(t, () => Destroy(o));
        else Host.pending.Add(o);
    }

    public static void DestroyImmediate(Object o) => Host.Kill(o);

    public static T FindObjectOfType<T>() where T : Object => Host.Live.OfType<T>().FirstOrDefault();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        var copy = Copy(original, parent, position - original.transform.position, map);
        // A copied field that pointed into the original hierarchy points into the copy.
        foreach (var c in map.Values.OfType<Component>())
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object v && map.TryGetValue(v, out var m)) f.SetValue(c, m);
        return copy;
    }

    static GameObject Copy(GameObject o, Transform parent, Vector3 shift, Dictionary<Object, Object> map)
    {
        var g = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
        g.transform.parent = parent;
        g.transform.position = o.transform.position + shift;
        g.transform.localEulerAngles = o.transform.localEulerAngles;
        map[o] = g;
        map[o.transform] = g.transform;
        foreach (var c in o.components.Skip(1))
        {
            var k = (Component)c.MemberwiseClone();
            if (k is MonoBehaviour b) b.awoken = b.started = false;
            map[c] = g.Add(k);
        }
        foreach (Transform child in o.transform) Copy(child.gameObject, g.transform, shift, map);
        return g;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal bool activeSelf = true;
    internal List<Component> components = new();
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        // Behaviours awake before get OnEnable again; new ones wait for the next frame's Awake.
        if (enabling)
            foreach (var b in GetComponentsInChildren<MonoBehaviour>())
                if (b.awoken && b.enabled) Host.Send(b, "OnEnable");
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component c)
    {
        c.gameObject = this;
        c.name = name;
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => includeInactive || activeInHierarchy
        ? components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray()
        : new T[0];
    public bool CompareTag(string tag) => this.tag == tag;
    /// <summary>
    /// In this stub a tag that matches no object gives null. Unity throws for a tag that is not
    /// defined in its tag list.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

// Positions are world positions; a parent's move does not carry its children.
public class Transform : Component, IEnumerable
{
    public Vector3 position, localEulerAngles;
    internal List<Transform> children = new();
    Transform _parent;

    public Transform parent
    {
        get => _parent;
        set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    int routines;

    public void StartCoroutine(IEnumerator routine) => Step(routine, routines);
    public void StopAllCoroutines() => routines++;

    // Runs to the next yield, then goes on after its WaitForSeconds (else next frame) unless stopped or destroyed.
    void Step(IEnumerator routine, int run)
    {
        if (this && run == routines && routine.MoveNext())
            Host.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine, run));
    }

    public void Invoke(string methodName, float time) => Host.Later(time, () => Host.Send(this, methodName));
    public static void print(object message) => Console.WriteLine(message);
}

public static class Host
{
    internal static List<GameObject> objects = new();
    internal static List<Object> pending = new();
    static List<(double due, Action act)> timers = new();
    static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new();
    static double now;

    internal static IEnumerable<Component> Live => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

    // As when a new scene loads: every object is destroyed; PlayerPrefs are kept.
    public static void Reset()
    {
        objects.ToList().ForEach(Kill);
        pending.Clear();
        timers.Clear();
        contacts.Clear();
    }

    /// <summary>
    /// Unity calls Awake and OnEnable as soon as a component is added to, or instantiated on, an
    /// active object. This stub holds them until the next Frame, so a script added between frames
    /// first wakes at the start of Frame.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        now += deltaTime;
        Each(b => !b.awoken, b => { b.awoken = true; Send(b, "Awake"); if (b.enabled) Send(b, "OnEnable"); });
        Each(b => b.awoken && !b.started && b.enabled, b => { b.started = true; Send(b, "Start"); });
        Each(b => b.started && b.enabled, b => Send(b, "Update"));
        var due = timers.Where(t => t.due <= now + 1e-5).OrderBy(t => t.due).ToList();
        timers.RemoveAll(due.Contains);
        foreach (var t in due) t.act();
        Each(b => b.started && b.enabled, b => Send(b, "LateUpdate"));
        Touch();
        pending.ForEach(Kill);
        pending.Clear();
    }

    internal static void Later(float time, Action act) => timers.Add((now + time, act));

    static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> message)
    {
        var order = Live.OfType<MonoBehaviour>().OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0);
        foreach (var b in order.ToList())
            if (b && b.gameObject.activeInHierarchy && when(b)) message(b);
    }

    /// <summary>
    /// A contact here is any two enabled circle colliders whose centres are closer in x and y than
    /// their summed radii. Unity sends trigger messages only when one collider is a trigger and a
    /// Rigidbody2D is involved, and it sends them in its physics step before Update, while here
    /// they come after LateUpdate.
    /// </summary>
    static void Touch()
    {
        var colliders = Live.OfType<CircleCollider2D>().Where(c => c.enabled).ToList();
        var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
                float r = colliders[i].radius + colliders[j].radius;
                if (d.x * d.x + d.y * d.y < r * r) touching.Add((colliders[i], colliders[j]));
            }
        foreach (var pair in touching.Except(contacts)) Tell(pair, "OnTriggerEnter2D");
        foreach (var pair in contacts.Except(touching)) Tell(pair, "OnTriggerExit2D");
        contacts = touching;
    }

    static void Tell((CircleCollider2D a, CircleCollider2D b) pair, string message)
    {
        foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, pair.b);
        foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, pair.a);
    }

    internal static void Send(MonoBehaviour b, string message, params object[] args)
    {
        if (b) b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
            .Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Kill(Object o)
    {
        if (!o) return;
        o.destroyed = true;
        if (o is Component c) c.gameObject.components.Remove(c);
        if (o is not GameObject g) return;
        objects.Remove(g);
        g.components.ForEach(k => k.destroyed = true);
        foreach (Transform child in g.transform) Kill(child.gameObject);
        g.transform.parent = null;
    }
}
