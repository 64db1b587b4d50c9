// Stand-in for the Unity engine: Object, with destroy, null semantics, Instantiate and the object queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<GameObject> _gameObjects = new List<GameObject>();
        internal static readonly List<Component> _allComponents = new List<Component>();
        internal bool _destroyed;
        private string _name = string.Empty;

        public Object()
        {
        }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o._destroyed;
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj) Host._destroys.Add((obj, Time._time + t));
        }

        // Destroys at once, with OnDisable and OnDestroy; used at the end of a frame and on scene loads.
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                DisableTree(go);
                KillTree(go);
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component c)
            {
                Kill(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        // As in Unity, every script going is disabled before any is destroyed, so OnDisable still finds the others.
        internal static void DisableTree(GameObject go)
        {
            foreach (var c in go._components.ToArray()) (c as MonoBehaviour)?.Disable();
            foreach (var child in go.transform._children.ToArray()) DisableTree(child.gameObject);
        }

        private static void KillTree(GameObject go)
        {
            if (go._destroyed) return;
            foreach (var c in go._components.ToArray()) Kill(c);
            foreach (var child in go.transform._children.ToArray()) KillTree(child.gameObject);
            go._destroyed = true;
            _gameObjects.Remove(go);
        }

        private static void Kill(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour mb) mb.Die();
            c._destroyed = true;
            c.gameObject._components.Remove(c);
            _allComponents.Remove(c);
        }

        public static Object Instantiate(Object original)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (!go) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var copy = CloneTree(go, null, map, pairs);
            copy.name = go.name + "(Clone)";
            copy.transform._localPosition = go.transform.position;
            copy.transform._localRotation = go.transform.rotation;
            foreach (var src in pairs) CopyFields(src, map[src], map);
            foreach (var dst in pairs.Select(p => map[p]).OfType<MonoBehaviour>()) Host.Defer(dst);
            if (Host._deferred == null) copy.Refresh();
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go._activeSelf = src._activeSelf;
            Transform s = src.transform, t = go.transform;
            map[src] = go;
            map[s] = t;
            t._localPosition = s._localPosition;
            t._localRotation = s._localRotation;
            t._localScale = s._localScale;
            t._parent = parent;
            if (!(parent is null)) parent._children.Add(t);
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                map[c] = go.Attach(c.GetType());
                pairs.Add(c);
            }
            foreach (var child in s._children) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
            for (var type = src.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Events and delegates are not copied: Unity does not serialize them, and a copy would
                    // call the original's subscribers. Of scripts, only what Unity serializes is copied: public
                    // or [SerializeField] fields, neither readonly nor [NonSerialized].
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (type.Assembly != typeof(Object).Assembly
                        && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var r) ? r : o;
            if (value is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(value.GetType(), value);
                for (int i = 0; i < list.Count; i++) list[i] = Remap(list[i], map);
                return list;
            }
            // Nested [Serializable] class instances and other plain references are shared with the
            // original here. Unity's Instantiate gives the clone its own copy of serialized plain
            // objects.
            return value;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child, this marks its whole root tree to be kept. Unity only keeps root
            // objects and logs a warning when given a child.
            if (go) go.transform.Root().gameObject._keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Live(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Live(typeof(T)).FirstOrDefault() as T;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Live(type).ToArray<Object>();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Live(typeof(T)).Cast<T>().ToArray();
        }

        private static IEnumerable<Component> Live(Type type)
        {
            // Only components are searched, so asking for GameObject finds nothing; in Unity,
            // FindObjectsOfType returns GameObjects too.
            return _allComponents.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }
    }
}
