// Stands in for the engine: GameObject, a named holder of components in a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed partial class GameObject : Object
    {
        /// <summary>Every live GameObject in the scenes (assets and prefab templates are not here).</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>True for an asset template: not in a scene, and its components get no messages.</summary>
        internal bool isAsset;
        private Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Activate(); }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponentRaw(t);
            Activate();
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = new Transform { gameObject = this, name = name };
            this.components.Add(_transform);
            if (!asset) all.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// Any int is accepted as a layer in this stub. Unity reports an error for a layer outside
        /// 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Awake and OnEnable for every component of this tree, once it is built.</summary>
        internal void Activate()
        {
            if (isAsset) return;
            foreach (var t in transform.GetComponentsInChildren<Transform>(true))
                foreach (var c in t.gameObject.components.ToArray()) FrameLoop.Awaken(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (isAsset || was == activeInHierarchy) return;
            foreach (var t in transform.GetComponentsInChildren<Transform>(true))
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (value) FrameLoop.Awaken(c);
                    else FrameLoop.Disable(c);
                }
        }

        internal Transform ReplaceTransform(Type type)
        {
            var t = (Transform)NewInstance(type);
            t.gameObject = this;
            t.name = name;
            t.CopyLocal(_transform);
            foreach (var child in _transform.children.ToArray()) child.SetParentRaw(t);
            if (_transform.parent != null) t.SetParentRaw(_transform.parent);
            _transform.SetParentRaw(null);
            components[components.IndexOf(_transform)] = t;
            _transform.destroyed = true;
            _transform = t;
            return t;
        }

        private Component AddComponentRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return type == _transform.GetType() ? _transform : ReplaceTransform(type);
            var c = (Component)NewInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && typeof(Component).IsAssignableFrom(req) && GetComponent(req) == null) AddComponent(req);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            var c = AddComponentRaw(componentType);
            if (!isAsset) FrameLoop.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelf) return;
            found.AddRange(go.components.Where(c => c).OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb) received |= FrameLoop.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/');
                var root = all.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                var t = root?.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag just matches nothing here. This gives an empty array, or null from the
        /// two single-object finders, unlike Unity, which throws a UnityException for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
