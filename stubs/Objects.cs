// Stand-in for the Unity engine: objects, components, behaviours and coroutines, with only the members that the
// scripts, the example and the tests use. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int count;
    internal readonly int id = ++count;

    public string name { get; set; }

    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj is GameObject go)
        {
            go.destroyAt = Math.Min(go.destroyAt, Engine.now + t);
        }
    }

    /// <summary>
    /// Copies the original's object, its components and their serialized fields into the scene, and returns the
    /// copy of what it was given.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
        var map = new Dictionary<Object, Object> { { source, copy }, { source.transform, copy.transform } };
        foreach (Component c in source.components)
        {
            if (!map.ContainsKey(c))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
        }
        foreach (Component c in source.components)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (type.IsValueType || type.IsArray || type == typeof(string) || type.IsSubclassOf(typeof(Object))))
                    {
                        object value = f.GetValue(c);
                        f.SetValue(map[c], value is Object o && map.ContainsKey(o) ? map[o] : value);
                    }
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.Wake(true);
        return (T)map[original];
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] found = FindObjectsOfType<T>();
        return found.Length > 0 ? found[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var found = new List<T>();
        foreach (GameObject go in Engine.scene)
        {
            if (go.activeSelf)
            {
                found.AddRange(go.GetComponents<T>());
            }
        }
        return found.ToArray();
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal double destroyAt = double.PositiveInfinity;

    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; }
    internal bool live => activeSelf && Engine.scene.Contains(this);

    public void SetActive(bool value)
    {
        activeSelf = value;
        if (value)
        {
            Wake();
        }
        else
        {
            Engine.coroutines.RemoveAll(co => co.owner.gameObject == this);
        }
    }

    /// <summary>
    /// Awake for the behaviours that have not had it, once the object is live while a frame runs, or at once for
    /// a copy that Instantiate makes.
    /// </summary>
    internal void Wake(bool now = false)
    {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
        {
            if ((now || Engine.running) && live && !b.awoken)
            {
                b.awoken = true;
                Engine.Call(b, "Awake", null);
            }
        }
    }

    public bool CompareTag(string value) => tag == value;

    public T GetComponent<T>()
    {
        T[] found = GetComponents<T>();
        return found.Length > 0 ? found[0] : default;
    }

    public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        Wake();
        return c;
    }

    /// <summary>
    /// Calls the method of that name on every behaviour of a live object, as Engine.Call does.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
        {
            if (live)
            {
                Engine.Call(b, methodName, value);
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string value) => gameObject.CompareTag(value);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

    public void LookAt(Transform target)
    {
        rotation = Quaternion.LookRotation(target.position - position);
    }
}

public class MonoBehaviour : Component
{
    internal bool awoken;
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.live)
        {
            return null;
        }
        var co = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(co);
        co.Step();
        return co;
    }

    public static void print(object message)
    {
        Debug.Log(message);
    }
}

/// <summary>
/// Runs its routine up to each yield; Engine.Frame resumes it once what it waits for has come.
/// </summary>
public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    int frame;
    double resumeAt;

    internal bool Ready() => frame != Engine.frameCount && Engine.now >= resumeAt && !(routine.Current is WaitUntil w && !w.predicate());

    internal void Step()
    {
        frame = Engine.frameCount;
        if (!Engine.Guard(routine.MoveNext))
        {
            Engine.coroutines.Remove(this);
        }
        else if (routine.Current is WaitForSeconds w)
        {
            resumeAt = Engine.now + w.seconds;
        }
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class WaitUntil
{
    internal readonly Func<bool> predicate;

    public WaitUntil(Func<bool> predicate)
    {
        this.predicate = predicate;
    }
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}
