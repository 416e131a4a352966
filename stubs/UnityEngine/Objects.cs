// Stands in for the Unity engine (UnityEngine): scene objects, components and coroutines, only
// the members the scripts call. Unity's own part is done here: AddComponent sends Awake (once the
// object is active), SendMessage calls the named method and runs a returned IEnumerator as a
// coroutine, and a coroutine runs to its end at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the object and each of its components under the given parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.layer = original.layer;
            clone.transform.SetPositionAndRotation(original.transform.position, original.transform.rotation);
            clone.transform.parent = parent;
            foreach (Component component in original.Components)
            {
                if (!(component is Transform))
                {
                    clone.Attach(component.CloneFor(clone));
                }
            }
            clone.SetActive(original.activeSelf);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> m_SceneObjects = new List<GameObject>();

        private readonly List<Component> m_Components = new List<Component>();
        private readonly List<Component> m_AwaitingAwake = new List<Component>();
        private bool m_ActiveSelf = true;

        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            m_SceneObjects.Add(this);
        }

        internal IEnumerable<Component> Components { get { return m_Components; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            if (value)
            {
                List<Component> waiting = new List<Component>(m_AwaitingAwake);
                m_AwaitingAwake.Clear();
                waiting.ForEach(component => Call(component, "Awake"));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            m_Components.Add(component);
            if (m_ActiveSelf)
            {
                Call(component, "Awake");
            }
            else
            {
                m_AwaitingAwake.Add(component);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in m_Components.ToArray())
            {
                Call(component, methodName);
            }
        }

        private static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object returned = method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            if (returned is IEnumerator routine && component is MonoBehaviour behaviour)
            {
                behaviour.StartCoroutine(routine);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneFor(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    /// <summary>
    /// World pose only: a child keeps its own pose and does not follow its parent.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                m_Parent?.m_Children.Add(this);
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its end, nested routines included; a request it waits on has
        /// finished already.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested)
                {
                    StartCoroutine(nested);
                }
            }
            return new Coroutine();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();

        public void SetBool(int id, bool value)
        {
            m_Bools[id] = value;
        }

        public bool GetBool(int id)
        {
            return m_Bools.TryGetValue(id, out bool value) && value;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
