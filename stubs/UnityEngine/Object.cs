// Stand-in for the Unity engine, written for this project: objects, components and the hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.Objects)
                if (o.activeInHierarchy)
                    foreach (var c in o.components)
                        if (c is T t) return t;
            return null;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>
        /// Only GameObjects can be destroyed here, since a component passed in fails the cast;
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t) => Engine.Destroy((GameObject)obj, t);

        /// <summary>Clones the whole hierarchy; references into it point at the clones, lists are copied.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var clone = Copy(original, map);
            clone.transform.SetParent(parent);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            // Awake goes to every cloned MonoBehaviour, inactive ones included; Unity delays Awake
            // for objects that are instantiated inactive.
            foreach (var c in map.Values.OfType<MonoBehaviour>().ToList()) Engine.Call(c, "Awake");
            return clone;
        }

        static GameObject Copy(GameObject from, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var c in from.components.Skip(1))
                map[c] = to.Add((Component)System.Activator.CreateInstance(c.GetType()));
            foreach (var child in from.transform.children)
                Copy(child.gameObject, map).transform.SetParent(to.transform);
            return to;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Only public instance fields carry over; private [SerializeField] fields, which Unity
            // copies, stay at their defaults.
            foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var v = f.GetValue(from);
                if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                else if (v is IList list && !(v is System.Array))
                {
                    var copy = (IList)System.Activator.CreateInstance(v.GetType());
                    foreach (var x in list) copy.Add(x);
                    v = copy;
                }
                f.SetValue(to, v);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new RectTransform());
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Matches the exact name only; Unity also reads a name containing '/' as a path.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds the components that [RequireComponent] asks for first, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        Component AddComponent(System.Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            return Add((Component)System.Activator.CreateInstance(type));
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's T, else the first in its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (GetComponent<T>() is T own) return own;
            foreach (var child in transform.children)
                if (child.gameObject.activeInHierarchy && child.GetComponentInChildren<T>() is T found) return found;
            return default;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion localRotation;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        /// <summary>An index past the end means last.</summary>
        public void SetSiblingIndex(int index)
        {
            // A root transform has no parent here, so this throws; Unity reorders the scene's root
            // objects.
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Clamp(index, 0, parent.children.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(parent.children.Count);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object { }

    public sealed class RequireComponent : System.Attribute
    {
        public readonly System.Type type;
        public RequireComponent(System.Type requiredComponent) => type = requiredComponent;
    }

    public sealed class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double due;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal int scene;
    }
}
