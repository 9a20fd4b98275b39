// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
// Destroyed objects compare equal to null; message methods are found by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Object, GameObject, component and Transform types in plain C#. Each
    /// GameObject registers with Engine.objects and keeps a component list headed by its transform.
    /// Destruction and activation changes are handed to Engine. Parenting, activation and component
    /// lookups walk the transform tree depth first.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !IsNull(o);

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name here, unlike Unity, whose ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o) { if (o) Engine.destroyLater(o); }
        public static void DestroyImmediate(Object o) { if (o) Engine.destroyNow(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g)
                return (T)(Object)Engine.instantiate(g);
            if (original is Component c)
                return (T)(Object)Engine.instantiate(c.gameObject).GetComponent(c.GetType());
            // Any other kind of object comes back as the same instance rather than a copy, unlike
            // Unity, which also clones assets such as materials.
            return original;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => c);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        internal bool _activeSelf = true;
        internal Action<GameObject> prefabBuilder;
        Transform _transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            _transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            _transform.gameObject = this;
            components.Add(_transform);
            Engine.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        /// <summary>
        /// A prefab template: lives outside the scene and is filled by its builder on Instantiate.
        /// </summary>
        internal GameObject(string name, Action<GameObject> builder) : this(name)
        {
            Engine.objects.Remove(this);
            prefabBuilder = builder;
            dontDestroy = true;
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            List<GameObject> tree = _transform.descendants().Select(t => t.gameObject).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            _activeSelf = value;
            Engine.activeChanged(tree, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (Engine.isUiType(type) && !(_transform is RectTransform))
                swapToRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.componentAdded(c);
            return c;
        }

        void swapToRectTransform()
        {
            RectTransform rt = new RectTransform();
            rt.copyFrom(_transform);
            components[components.IndexOf(_transform)] = rt;
            _transform = rt;
        }

        public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            _transform.descendants().Select(t => t.gameObject)
                .Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<T>()).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().Where(c => c).ToList())
            {
                MethodInfo m = Engine.findMethod(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                Engine.invoke(mb, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy && !destroyed)
                    Engine.callMessage(this, value ? "OnEnable" : "OnDisable");
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localScale = Vector3.one;

        internal void copyFrom(Transform t)
        {
            gameObject = t.gameObject;
            _parent = t._parent;
            _localPosition = t._localPosition;
            _localScale = t._localScale;
            children.AddRange(t.children);
            foreach (Transform c in children) c._parent = this;
            if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            List<GameObject> tree = descendants().Select(t => t.gameObject).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            // Only the position is kept here and the local scale is left as it was, unlike Unity,
            // which also adjusts local rotation and scale to keep the world ones.
            if (worldPositionStays)
                position = world;
            Engine.activeChanged(tree, before);
        }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 position
        {
            // World position applies the parent's offset and scale but no rotation, since this
            // stub keeps none, unlike Unity.
            get => _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition);
            set
            {
                if (_parent == null) { _localPosition = value; return; }
                Vector3 s = _parent.lossyScale;
                Vector3 d = value - _parent.position;
                _localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        /// <summary>
        /// A child by name, or a path of names separated by '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject && c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// This transform and everything below it, depth first.
        /// </summary>
        internal IEnumerable<Transform> descendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.descendants())
                    yield return d;
        }
    }

    /// <summary>
    /// The transform of a UI object; its position is in screen pixels and sizeDelta its size.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera argument is ignored and the rect is taken as centred on its position in
        /// screen pixels, unlike Unity, which uses the pivot and, for a canvas that is not overlay,
        /// the camera.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
        {
            Vector3 p = rect.position;
            Vector3 s = rect.lossyScale;
            float hw = rect.sizeDelta.x * Mathf.Abs(s.x) / 2, hh = rect.sizeDelta.y * Mathf.Abs(s.y) / 2;
            return screenPoint.x >= p.x - hw && screenPoint.x <= p.x + hw && screenPoint.y >= p.y - hh && screenPoint.y <= p.y + hh;
        }
    }
}
