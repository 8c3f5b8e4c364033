// Stand-in for the Unity engine (not Unity): the player loop that the host steps, time, input, logs, PlayerPrefs, Resources and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public int frame;
        public double until;
    }

    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> doomed = new List<Object>();
    internal static List<Routine> routines = new List<Routine>();
    internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
    static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
    static bool loading = true;

    static GameObject[] Roots => objects.Where(o => o.transform.parent == null).ToArray();

    // An empty world, as at the program's start.
    public static void Reset()
    {
        Clear();
        Resources.prefabs.Clear();
        PlayerPrefs.DeleteAll();
        SceneManager.Reset();
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    // What is built next waits for the next frame's Awake, as a loaded scene does.
    internal static void Clear()
    {
        Array.ForEach(Roots, Kill);
        loading = true;
    }

    public static void Frame(float step)
    {
        loading = false;
        Time.frameCount++;
        Time.deltaTime = step * Time.timeScale;
        Time.time += Time.deltaTime;
        // Advanced by the step, not by wall-clock time as in Unity.
        Time.realtimeSinceStartup += step;
        keys = pressed;
        pressed = new HashSet<KeyCode>();
        Array.ForEach(Roots, Refresh);
        for (MonoBehaviour[] fresh; (fresh = Live<MonoBehaviour>(b => !b.started)).Length > 0;)
        {
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
        }
        // Runs once per frame with the frame's step; Unity runs FixedUpdate at its fixed step,
        // zero or more times a frame.
        Call("FixedUpdate");
        inside.RemoveWhere(p => !p.Item1.live || !p.Item2.live);
        Collider[] others = Live<Collider>(c => !c.isTrigger);
        foreach (Collider trigger in Live<Collider>(c => c.isTrigger))
        {
            foreach (Collider other in others.Where(c => c.gameObject != trigger.gameObject))
            {
                bool entered = Vector3.Distance(trigger.transform.position, other.transform.position) <= trigger.radius;
                if (entered ? inside.Add((trigger, other)) : inside.Remove((trigger, other)))
                {
                    // Only the trigger's object is told, and no Rigidbody is needed; Unity tells
                    // both objects and needs a Rigidbody on one.
                    trigger.SendMessage(entered ? "OnTriggerEnter" : "OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // LateUpdate is never called here, unlike Unity.
        Call("Update");
        foreach (Routine routine in routines.ToArray())
        {
            if (!routine.owner || (routine.frame < Time.frameCount && routine.until <= Time.time + 1e-4 && !Resume(routine)))
            {
                routines.Remove(routine);
            }
        }
        foreach (Camera camera in Live<Camera>(c => true))
        {
            foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
            {
                Array.ForEach(camera.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live).ToArray(), b => b.Call(message));
            }
        }
        doomed.ForEach(Kill);
        doomed.Clear();
    }

    static T[] Live<T>(Func<T, bool> filter) where T : Behaviour => objects.SelectMany(o => o.components).OfType<T>().Where(b => b.live && filter(b)).ToArray();

    static void Call(string message) => Array.ForEach(Live<MonoBehaviour>(b => b.started), b => { if (b.live) b.Call(message); });

    internal static bool Resume(Routine routine)
    {
        if (!routine.routine.MoveNext())
        {
            return false;
        }
        routine.frame = Time.frameCount;
        // Any other yielded value, such as Unity's WaitForEndOfFrame, waits just one frame here.
        routine.until = routine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        return true;
    }

    // Awake once the object is first active, then OnEnable or OnDisable as its active and enabled state changes.
    internal static void Refresh(GameObject gameObject)
    {
        if (loading || !gameObject.inScene || gameObject.destroyed)
        {
            return;
        }
        foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
        {
            if (gameObject.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.Awaken();
            }
            bool live = gameObject.activeInHierarchy && behaviour.isEnabled && behaviour.awoken && !behaviour.destroyed;
            if (live != behaviour.live)
            {
                behaviour.live = live;
                behaviour.Live(live);
            }
        }
        foreach (Transform child in gameObject.transform)
        {
            Refresh(child.gameObject);
        }
    }

    internal static void Kill(Object obj)
    {
        if (obj is GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform)
            {
                Kill(child.gameObject);
            }
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
            gameObject.components.ToList().ForEach(Kill);
        }
        else if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            if (component is Behaviour behaviour) behaviour.live = false;
        }
        obj.destroyed = true;
    }
}

public static class Time
{
    public static float deltaTime, timeScale = 1, realtimeSinceStartup;
    internal static double time;
    internal static int frameCount;
}

/// <summary>
/// Escape is the only key here.
/// </summary>
public enum KeyCode { Escape }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);

    // The host presses a key for the next frame.
    public static void Press(KeyCode key) => Host.pressed.Add(key);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class PlayerPrefs
{
    static Dictionary<string, object> values = new Dictionary<string, object>();

    public static bool HasKey(string key) => values.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value;
    /// <summary>
    /// Writes nothing here; Unity saves the prefs to disk.
    /// </summary>
    public static void Save() { }
    public static void DeleteAll() => values.Clear();
}

public static class Resources
{
    internal static List<(string path, Object prefab)> prefabs = new List<(string, Object)>();

    // The host registers a prefab: it leaves the scene and gets no calls.
    public static void Add(string path, GameObject prefab)
    {
        prefabs.Add((path, prefab));
        Leave(prefab);
    }

    static void Leave(GameObject prefab)
    {
        prefab.inScene = false;
        Host.objects.Remove(prefab);
        foreach (Transform child in prefab.transform)
        {
            Leave(child.gameObject);
        }
    }

    public static T Load<T>(string path) where T : Object => prefabs.Where(p => p.path == path).Select(p => p.prefab).OfType<T>().FirstOrDefault();

    public static T[] LoadAll<T>(string path) where T : Object => prefabs.Where(p => p.path.StartsWith(path + "/")).Select(p => p.prefab).OfType<T>().ToArray();
}
