// Stand-in for the Unity engine, not Unity's code: objects, components and transforms, with only
// the members the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Clones the object tree: public and [SerializeField] fields are copied, references into
        // the tree (arrays too) point into the clone, other state starts fresh.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Clone(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            foreach (var pair in map)
                for (var type = pair.Key.GetType(); type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, Repoint(field.GetValue(pair.Key), map));
            root.transform.SetParent(parent, false);
            // Awake and Start for the clones wait for the next FrameLoop frame, unlike Unity,
            // which calls Awake on an active clone inside Instantiate.
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            for (int i = 0; i < source.components.Count; i++)
                map[source.components[i]] = i == 0 ? clone.transform : clone.AddComponent(source.components[i].GetType());
            foreach (Transform child in source.transform)
                Clone(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static object Repoint(object value, Dictionary<Object, Object> map)
        {
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Repoint(copy[i], map);
                return copy;
            }
            return value is Object o && map.TryGetValue(o, out var clone) ? clone : value;
        }

        // At once, not at the frame's end: the object leaves its parent and is no longer found.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here; a component makes the cast throw. This is
            // unlike Unity, where Destroy can also remove a single component.
            var gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            gameObject.transform.SetParent(null, false);
            GameObject.all.Remove(gameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
            => GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        // A Transform type among the components (RectTransform for UI) becomes the transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var type in components.Where(type => !typeof(Transform).IsAssignableFrom(type))) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Compares whole names only, unlike Unity, which also follows a name containing / as a
        /// path.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector2 position;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>
        /// worldPositionStays is ignored and position never changes, unlike Unity, which by default
        /// adjusts local values to keep the world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        // A copy, so that a loop may destroy or move the children.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition;

        // Around the pivot: the anchors' share of the parent's rect plus sizeDelta.
        public Rect rect
        {
            get
            {
                var parentRect = parent is RectTransform p ? p.rect : new Rect();
                float width = parentRect.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float height = parentRect.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }
    }
}
