// Stand-in for UnityEngine's object model: Object, GameObject, Component, MonoBehaviour and Transform, without rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type Type;

        public RequireComponent(Type type)
        {
            Type = type;
        }
    }

    public class Object
    {
        private string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else _name = value;
            }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones the hierarchy with its components and their public or [SerializeField] fields;
        /// references into the cloned hierarchy point at the clones.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Player.WakeTree(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelfField = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    var value = field.GetValue(source);
                    if (typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    }
                    else if (!field.FieldType.IsValueType && field.FieldType != typeof(string))
                    {
                        // Lists, arrays and other reference fields that are neither a Unity Object
                        // nor a string are not copied, so the clone keeps what its constructor
                        // gave them; Unity copies serialized lists and arrays into the clone.
                        continue;
                    }
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// The object is gone at once: == null is true and the Find methods stop seeing it right
        /// after the call, unlike Unity, which destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    Destroy(child.gameObject);
                }
                go.components.OfType<MonoBehaviour>().ToList().ForEach(Player.Sleep);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.Attach(null);
                Player.objects.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour b) Player.Sleep(b);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // Any object in a hierarchy makes its whole root persistent, unlike Unity, which warns
            // and ignores the call for an object that is not a root.
            go.transform.root.gameObject.scene = Player.Persistent;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindAll(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T)).Cast<T>().ToArray();
        }

        private static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Player.objects.Where(g => g.InWorld && g.activeInHierarchy).ToList())
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.Where(type.IsInstanceOfType)) yield return c;
            }
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal SceneManagement.Scene scene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene = Player.SceneForNew;
            Player.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InWorld
        {
            get
            {
                var root = transform.root.gameObject.scene;
                return root != null && (root == Player.Persistent || SceneManagement.SceneManager.loaded.Contains(root));
            }
        }

        internal IEnumerable<MonoBehaviour> BehavioursInHierarchy()
        {
            return ComponentsInHierarchy().OfType<MonoBehaviour>();
        }

        private IEnumerable<Component> ComponentsInHierarchy()
        {
            return components.Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.ComponentsInHierarchy()));
        }

        /// <summary>
        /// Awake and OnEnable run on activation, OnDisable on deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var before = activeInHierarchy;
            activeSelfField = value;
            if (before == activeInHierarchy) return;
            if (value) Player.WakeTree(this);
            else BehavioursInHierarchy().ToList().ForEach(Player.Sleep);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.Type.IsInstanceOfType)) AddComponent(required.Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour b && activeInHierarchy) Player.Wake(b);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return ComponentsInHierarchy().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Finds an active object by name, or by a "a/b/c" path of names up its parents.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A leading "/" leaves an empty name beyond the root that never matches, so "/A/B"
            // finds nothing, unlike Unity, where it means B under the root A.
            var path = name.Split('/').Reverse().ToArray();
            return Player.objects.FirstOrDefault(go =>
            {
                if (!go.InWorld || !go.activeInHierarchy) return false;
                var t = go.transform;
                foreach (var part in path)
                {
                    if (t == null || t.name != part) return false;
                    t = t.parent;
                }
                return true;
            });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool enabledNow;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Position, rotation and scale as plain translation: the world position is the sum of the
    /// local positions up the parents.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            var angles = eulerAngles;
            Attach(newParent);
            position = world;
            eulerAngles = angles;
        }

        internal void Attach(Transform newParent)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = newParent;
            if (_parent != null) _parent._children.Add(this);
        }

        internal void CopyLocal(Transform source)
        {
            localPosition = source.localPosition;
            localEulerAngles = source.localEulerAngles;
            localScale = source.localScale;
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            // Scale and rotation are ignored: with this transform at (10, 0, 0) and scale 2, the
            // point (14, 0, 0) gives (4, 0, 0), where Unity gives (2, 0, 0).
            return point - position;
        }

        public IEnumerator GetEnumerator()
        {
            // This enumerates a snapshot of the children, so reparenting or destroying children
            // during a foreach does not disturb it, unlike Unity, which walks the live child list
            // by index.
            return _children.ToList().GetEnumerator();
        }
    }
}
