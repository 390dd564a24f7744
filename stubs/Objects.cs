// Stand-in for the Unity engine: objects, components and behaviours, with only the members that the scripts,
// the example and the tests use. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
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
        /// Copies the original's object, its components and their serialized fields into the scene, and returns
        /// the copy of what it was given.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
            var map = new Dictionary<Object, Object> { { source, copy }, { source.transform, copy.transform } };
            foreach (Component c in source.components)
            {
                if (c != source.transform)
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType());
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
                        Type ft = f.FieldType;
                        bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                        if (serialized && (ft.IsValueType || ft == typeof(string) || ft.IsArray || typeof(Object).IsAssignableFrom(ft)))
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
                    foreach (Component c in go.components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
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
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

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
        /// Awake for behaviours that have not had it, once the object is live while a frame runs, or at once
        /// for a copy that Instantiate makes.
        /// </summary>
        internal void Wake(bool now = false)
        {
            foreach (Component c in components.ToArray())
            {
                if ((now || Engine.running) && live && c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Engine.Call(b, "Awake", null);
                }
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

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
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                if (live && c is MonoBehaviour b)
                {
                    Engine.Call(b, methodName, null);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * point;
        }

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
    /// Runs its routine up to each yield; Engine.Frame resumes it when what it waits for has come.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;

        internal bool Ready()
        {
            object wait = routine.Current;
            return frame != Engine.frameCount && Engine.now >= resumeAt && !(wait is WaitUntil w && !w.predicate());
        }

        internal void Step()
        {
            frame = Engine.frameCount;
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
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

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
