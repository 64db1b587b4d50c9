// Stand-in for the Unity engine: Host, the player loop that the start and the tests drive (scenes, frames, input, quit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(string Name, Action Build)> _scenes = new List<(string, Action)>();
        internal static readonly List<MonoBehaviour> _starts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour Target, string Method, double Due)> _invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object Target, double Due)> _destroys = new List<(Object, double)>();
        private static readonly List<(string Name, int Frame, AsyncOperation Op)> _loads = new List<(string, int, AsyncOperation)>();
        internal static List<MonoBehaviour> _deferred;
        internal static int _level = -1;
        internal static bool _inFrame;

        public static void RegisterScene(string name, Action build)
        {
            int i = _scenes.FindIndex(s => s.Name == name);
            if (i < 0) _scenes.Add((name, build));
            else _scenes[i] = (name, build);
        }

        // Loads at once: destroys what is not kept, builds the scene, then wakes what the builder made.
        public static void LoadScene(string name)
        {
            int index = _scenes.FindIndex(s => s.Name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            var gone = Object._gameObjects.Where(go => go.transform._parent is null && !go._keep).ToList();
            foreach (var go in gone) Object.DisableTree(go);
            foreach (var go in gone) Object.DestroyNow(go);
            _level = index;
            var made = _deferred = new List<MonoBehaviour>();
            try
            {
                _scenes[index].Build();
            }
            finally
            {
                _deferred = null;
                foreach (var mb in made) mb._pendingWake = false;
                foreach (var mb in made) mb.Sync();
            }
        }

        internal static void Defer(MonoBehaviour mb)
        {
            if (_deferred == null) return;
            mb._pendingWake = true;
            _deferred.Add(mb);
        }

        internal static AsyncOperation QueueLoad(string name, int framesAhead)
        {
            var op = new AsyncOperation();
            _loads.Add((name, Time._frame + framesAhead, op));
            return op;
        }

        public static void Frame()
        {
            _inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                RunStarts();
                // FixedUpdate and one physics step of fixedDeltaTime run exactly once per frame
                // whenever timeScale is above zero. Unity instead runs as many fixed steps as the
                // elapsed time calls for, which may be none or several.
                if (Time.timeScale > 0)
                {
                    Send("FixedUpdate");
                    Guard("Physics.Simulate", () => Physics.Simulate(Time.fixedDeltaTime));
                }
                Send("Update");
                RunInvokes();
                Resume(false);
                Send("LateUpdate");
                Guard("Visibility.Update", Visibility.Update);
                GUI.BeginFrame();
                // OnGUI is sent once per frame here. Unity calls it several times per frame, once
                // for each GUI event such as layout and repaint.
                Send("OnGUI");
                Resume(true);
                RunDestroys();
                foreach (var load in _loads.Where(l => l.Frame <= Time._frame).ToList())
                {
                    _loads.Remove(load);
                    LoadScene(load.Name);
                    load.Op.isDone = true;
                }
            }
            finally
            {
                _inFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input._pending.Add(key);
        }

        public static void SetAxis(string name, float value)
        {
            Input._axes[name] = value;
        }

        public static void Quit()
        {
            foreach (var c in Object._allComponents.ToArray())
            {
                if (c is MonoBehaviour mb && mb && mb.gameObject.activeInHierarchy) mb.Call("OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        // Every object of that name, inactive ones too, in the order they were made (the start's click, show and where).
        public static IEnumerable<GameObject> FindAll(string name)
        {
            return Object._gameObjects.Where(go => go && go.name == name).ToList();
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPath = path;
            PlayerPrefs.Reload();
        }

        // For tests: destroys everything, forgets scenes, input and pending work, and puts time back to 0.
        public static void Reset()
        {
            _deferred = null;
            var roots = Object._gameObjects.Where(go => go.transform._parent is null).ToList();
            foreach (var go in roots) Object.DisableTree(go);
            foreach (var go in roots) Object.DestroyNow(go);
            Object._gameObjects.Clear();
            Object._allComponents.Clear();
            _scenes.Clear();
            _starts.Clear();
            _routines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _loads.Clear();
            _level = -1;
            Input._pending.Clear();
            Input._pressed.Clear();
            Input._axes.Clear();
            Time.Reset();
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10 && _starts.Count > 0; pass++)
            {
                var list = _starts.ToArray();
                _starts.Clear();
                foreach (var mb in list)
                {
                    mb._startQueued = false;
                    if (mb._started || !mb._live || mb._destroyed) continue;
                    mb._started = true;
                    mb.Call("Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (var c in Object._allComponents.ToArray())
            {
                if (c is MonoBehaviour mb && mb._live && mb._started && !mb._destroyed) mb.Call(message);
            }
        }

        private static void Guard(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                MonoBehaviour.Report(where, e);
            }
        }

        private static void RunInvokes()
        {
            var due = _invokes.Where(i => i.Due <= Time._time + 1e-5).ToList();
            foreach (var invoke in due)
            {
                _invokes.Remove(invoke);
                if (invoke.Target && invoke.Target.gameObject.activeInHierarchy) invoke.Target.Call(invoke.Method);
            }
        }

        // Resumes the coroutines whose wait is over: the update phase, or the WaitForEndOfFrame ones.
        private static void Resume(bool endOfFrame)
        {
            _routines.RemoveAll(c => c._done);
            foreach (var co in _routines.ToArray())
            {
                if (!co._done && (endOfFrame ? co.WaitsForEndOfFrame : co.Ready())) co.Step();
            }
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = _destroys.Where(d => d.Due <= Time._time + 1e-5).ToList();
                if (due.Count == 0) return;
                _destroys.RemoveAll(d => d.Due <= Time._time + 1e-5);
                foreach (var d in due) Object.DestroyNow(d.Target);
            }
        }
    }
}
