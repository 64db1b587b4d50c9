// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with the script lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        // As in Unity, a destroyed component's component look-ups throw.
        private GameObject Live
        {
            get
            {
                if (_destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                return _gameObject;
            }
        }

        /// <summary>
        /// Unlike Unity, which throws MissingReferenceException once the component is destroyed,
        /// this stub still returns the object here. The transform, name, tag, CompareTag and
        /// SendMessage members below also skip the destroyed check.
        /// </summary>
        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return _gameObject.tag == value;
        }

        public T GetComponent<T>()
        {
            return Live.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return Live.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Live.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return Live.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Live.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Live.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return Live.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            _gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) mb.Sync();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !_destroyed && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, bool), (MethodInfo, int)> _methods =
            new Dictionary<(Type, string, bool), (MethodInfo, int)>();
        internal readonly List<Coroutine> _routines = new List<Coroutine>();
        internal bool _awoken, _live, _started, _startQueued, _pendingWake;

        // Awake once when first active; OnEnable/OnDisable when the live state changes; queues Start.
        internal void Sync()
        {
            if (_destroyed || _pendingWake) return;
            if (!_gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                if (_live)
                {
                    _live = false;
                    Call("OnDisable");
                }
                return;
            }
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }
            bool want = _enabled && !_destroyed && _gameObject.activeInHierarchy;
            if (want != _live)
            {
                _live = want;
                Call(want ? "OnEnable" : "OnDisable");
            }
            if (_live && !_started && !_startQueued)
            {
                _startQueued = true;
                Host._starts.Add(this);
            }
        }

        internal void Disable()
        {
            StopAllCoroutines();
            if (_live)
            {
                _live = false;
                Call("OnDisable");
            }
        }

        internal void Die()
        {
            Disable();
            if (_awoken) Call("OnDestroy");
        }

        // Calls the most derived method of that name, public or private; false when there is none.
        internal bool Call(string method, object arg = null)
        {
            var (mi, count) = Find(GetType(), method, arg != null);
            if (mi == null) return false;
            try
            {
                if (mi.Invoke(this, count == 0 ? null : new[] { arg }) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(GetType().Name + "." + method, e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        /// <summary>
        /// Logs one error line made of the method name and the message. The full exception goes to
        /// stderr only when the trace variable is set. Unity instead logs the exception itself,
        /// with its type and stack trace.
        /// </summary>
        internal static void Report(string where, Exception e)
        {
            Debug.LogError(where + ": " + e.Message);
            if (Environment.GetEnvironmentVariable("PIXELGTA_TRACE") != null) Console.Error.WriteLine(e);
        }

        private static (MethodInfo, int) Find(Type type, string method, bool hasArg)
        {
            if (_methods.TryGetValue((type, method, hasArg), out var found)) return found;
            for (var t = type; t != typeof(MonoBehaviour) && found.Item1 == null; t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = mi.GetParameters().Length;
                    if (mi.Name != method || n > 1 || (found.Item1 != null && n != (hasArg ? 1 : 0))) continue;
                    found = (mi, n);
                }
            }
            return _methods[(type, method, hasArg)] = found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            _routines.Add(co);
            Host._routines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            _routines.Find(c => c._root == routine)?.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in _routines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Host._invokes.Add((this, methodName, Time._time + time));
        }
    }
}
