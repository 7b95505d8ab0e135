// Stand-in for the game engine (Unity): GameObject (components, activation, tags, layers, hierarchy searches).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true, _isAsset, _pending, _dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            World.Register(this);
            AddComponentRaw(typeof(Transform));
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// No range check here; Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed) return;
            _activeSelf = value;
            World.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Asking for a Transform gives back the existing one here, where Unity refuses a second
        /// Transform, logs an error and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (_destroyed) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
            var c = AddComponentRaw(type);
            if (c is Behaviour b) World.Refresh(b);
            return c;
        }

        // Creates the component without any message (used while building and copying).
        internal Component AddComponentRaw(Type type)
        {
            if (type == typeof(Transform) && _transform != null) return _transform;
            if (type == typeof(RectTransform) && _transform is RectTransform) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            Serialization.InitNulls(c);
            if (c is Transform t)
            {
                var old = _transform;
                _transform = t;
                if (old != null) { old.MoveTo(t); _components[_components.FindIndex(x => ReferenceEquals(x, old))] = t; return t; }
            }
            _components.Add(c);
            return c;
        }

        static bool Live(Component c) => !c._destroyed;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => _components.FirstOrDefault(c => Live(c) && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => _components.Where(c => Live(c) && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go._transform._children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
                if (t.gameObject.activeInHierarchy || t == _transform)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }
    }
}
