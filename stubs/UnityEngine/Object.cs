// Stand-in for the Unity engine (not Unity): objects, components, their life cycle and messages, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

    public static void Destroy(Object obj)
    {
        if (obj) Host.doomed.Add(obj);
    }

    public static T[] FindObjectsOfType<T>() => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

    // Public fields copied; references into the original point at their clones.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        Dictionary<object, object> map = new Dictionary<object, object>();
        // Only a GameObject works here: a component as original gives null and then a
        // NullReferenceException, unlike Unity, which clones that component's whole GameObject and
        // returns the copied component.
        GameObject clone = Clone(original as GameObject, map);
        foreach (Component from in map.Keys.OfType<Component>())
        {
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(map[from], Map(field.GetValue(from), map));
            }
            if (from is Behaviour behaviour)
            {
                ((Behaviour)map[from]).isEnabled = behaviour.isEnabled;
            }
        }
        clone.name += "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        Host.Refresh(clone);
        return (T)map[original];
    }

    static GameObject Clone(GameObject original, Dictionary<object, object> map)
    {
        GameObject clone = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, isActive = original.isActive };
        map[original] = clone;
        map[original.transform] = clone.transform;
        foreach (Component component in original.components.Skip(1))
        {
            map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in original.transform)
        {
            Clone(child.gameObject, map).transform.SetParent(clone.transform);
        }
        return clone;
    }

    static object Map(object value, Dictionary<object, object> map)
    {
        if (value is Object)
        {
            return map.TryGetValue(value, out object clone) ? clone : value;
        }
        if (value is IList list && (value is Array || value.GetType().IsGenericType))
        {
            IList copy = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                object item = Map(list[i], map);
                if (value is Array) copy[i] = item; else copy.Add(item);
            }
            return copy;
        }
        // Any other value, including instances of plain classes, is shared with the original,
        // unlike Unity, which gives the clone its own copy of serializable classes.
        return value;
    }
}

public sealed class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    internal bool inScene = true, isActive = true;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
        {
            Attach((Component)Activator.CreateInstance(type));
        }
        Host.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => isActive;
    public bool activeInHierarchy => isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public void SetActive(bool value)
    {
        if (isActive != value)
        {
            isActive = value;
            Host.Refresh(this);
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = (T)Attach(new T());
        Host.Refresh(this);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => components.OfType<T>()
        .Concat(transform.children.Where(c => c.gameObject.isActive).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool received = false;
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => activeInHierarchy).ToArray())
        {
            received |= behaviour.Call(methodName, value);
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
}

public class Behaviour : Component
{
    internal bool isEnabled = true, awoken, live;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled != value)
            {
                isEnabled = value;
                Host.Refresh(gameObject);
            }
        }
    }

    internal virtual void Awaken() { }

    internal virtual void Live(bool on) { }
}

public class MonoBehaviour : Behaviour
{
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal bool started;

    internal override void Awaken() => Call("Awake");

    internal override void Live(bool on) => Call(on ? "OnEnable" : "OnDisable");

    // By name, whatever its access, on the class or a base class; the value converted to the parameter's type.
    internal bool Call(string name, object value = null)
    {
        if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
        {
            for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length < 2);
            }
            methods[(GetType(), name)] = method;
        }
        ParameterInfo parameter = method?.GetParameters().FirstOrDefault();
        if (method == null || (value == null && parameter != null && !parameter.HasDefaultValue))
        {
            return false;
        }
        object[] args = parameter == null ? null : new[] { value == null ? parameter.DefaultValue
            : parameter.ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameter.ParameterType) };
        if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
        {
            StartCoroutine(routine);
        }
        return true;
    }

    /// <summary>
    /// This returns nothing, unlike Unity, which returns a Coroutine that can be passed to
    /// StopCoroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        Host.Routine coroutine = new Host.Routine { owner = this, routine = routine };
        if (Host.Resume(coroutine))
        {
            Host.routines.Add(coroutine);
        }
    }

    public void StartCoroutine(string methodName) => Call(methodName);

    public static void print(object message) => Debug.Log(message);
}

// Positions are plain stored values: children do not follow their parent.
public class Transform : Component, IEnumerable
{
    public Vector3 position, localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;
    internal List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }
    public int childCount => children.Count;

    public void SetParent(Transform parent)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];

    public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

    public void SetAsLastSibling() => SetParent(parent);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class RectTransform : Transform { }
