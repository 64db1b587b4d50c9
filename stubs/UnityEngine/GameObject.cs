// Stand-in for the Unity engine: GameObject, its components, activation, queries and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keep;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _gameObjects.Add(this);
            _transform = new Transform();
            Register(_transform);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any value is stored here, whereas Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (_transform._parent is null || _transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Refresh();
        }

        // Brings every script of this hierarchy in line with its active and enabled state.
        internal void Refresh()
        {
            foreach (var c in _components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Sync();
            }
            foreach (var child in _transform._children.ToArray()) child.gameObject.Refresh();
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (r != null && !r.IsAbstract && GetComponent(r) is null) AddComponent(r);
                }
            }
            var c = Attach(type);
            if (c is MonoBehaviour mb)
            {
                Host.Defer(mb);
                mb.Sync();
            }
            return c;
        }

        // Adds a component without waking it (Instantiate wakes the copy when it is complete).
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Register(c);
            return c;
        }

        private void Register(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            _allComponents.Add(c);
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(type.IsInstanceOfType);
        }

        // The object's own components are matched first, even while it is inactive; children only while active.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _components.Concat(Tree(includeInactive)).OfType<T>().FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return _components.Concat(Tree(includeInactive)).FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).OfType<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Tree(includeInactive).Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; !(t is null); t = t._parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject._components)
                {
                    if (c is T found) return found;
                }
            }
            return default(T);
        }

        private IEnumerable<Component> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in _components.ToArray()) yield return c;
            foreach (var child in _transform._children.ToArray())
            {
                foreach (var c in child.gameObject.Tree(includeInactive)) yield return c;
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed) received |= mb.Call(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Compares the whole name only, whereas Unity treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return _gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
        /// it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return _gameObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }
}
