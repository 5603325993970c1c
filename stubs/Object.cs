// Stand-in for the Unity engine's objects: game objects, their components and transforms, and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // Equals and GetHashCode stay by identity
    public class Object
    {
        public string name;
        internal bool destroyed;

        // At once: the object's components get OnDisable and OnDestroy, then it and they compare equal to null.
        public static void Destroy(Object obj)
        {
            // Takes game objects only: passing a component makes this cast throw, where Unity's
            // Destroy removes just that component.
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Component component in gameObject.components)
            {
                component.Send("OnDisable");
                component.Send("OnDestroy");
                component.destroyed = true;
            }
            gameObject.destroyed = true;
            GameObject.live.Remove(gameObject);
        }

        /// <summary>
        /// The same cast throws for a component here, while Unity also accepts a component and
        /// keeps its game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, and Frame still updates
            // inactive objects, which Unity skips.
            activeSelf = value;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Includes inactive objects and gives null for an undefined tag, while Unity finds
            // only active objects and throws on an unknown tag.
            return live.FirstOrDefault(gameObject => gameObject.CompareTag(tag));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // The engine's messages are the scripts' own methods, called by name.
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // A null value throws here, where Unity moves the object to the root. The old
                // parent also keeps the child in its list.
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs to the first yield at once; the frames resume it.
        public void StartCoroutine(IEnumerator routine)
        {
            Routine running = new Routine { owner = this, body = routine };
            if (running.Resume(0))
            {
                Engine.routines.Add(running);
            }
        }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        private float wait;

        // False once the routine has ended or its behaviour is destroyed.
        internal bool Resume(float elapsed)
        {
            wait -= elapsed;
            if (owner.destroyed)
            {
                return false;
            }
            if (wait > 0)
            {
                return true;
            }
            if (!body.MoveNext())
            {
                return false;
            }
            wait = body.Current is WaitForSeconds delay ? delay.seconds : 0;
            return true;
        }
    }
}
