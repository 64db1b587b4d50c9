// Stand-in for the Unity engine: coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// This AsyncOperation has only isDone; Unity's also offers progress, priority,
    /// allowSceneActivation and a completed event, none of which exist here.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // A running coroutine: a stack of enumerators, the innermost on top, and what the top one waits on.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _waitFrame;
        private double _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _root = routine;
            _stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame
        {
            get { return _wait is WaitForEndOfFrame; }
        }

        // Whether the update phase of this frame may resume it.
        internal bool Ready()
        {
            if (_wait is WaitForEndOfFrame) return false;
            if (_wait is Coroutine co) return co._done;
            if (_wait is AsyncOperation op) return op.isDone;
            if (_wait is WaitForSeconds) return Time._frame > _waitFrame && Time._time + 1e-5 >= _until;
            return Time._frame > _waitFrame;
        }

        internal void Stop()
        {
            _done = true;
            _owner._routines.Remove(this);
        }

        internal void Step()
        {
            while (!_done)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    string type = top.GetType().Name;
                    int end = type.IndexOf('>');
                    MonoBehaviour.Report(_owner.GetType().Name + "." + (type.StartsWith("<") && end > 0 ? type.Substring(1, end - 1) : type), e);
                    Stop();
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = top.Current;
                _waitFrame = Time._frame;
                if (_wait is WaitForSeconds w) _until = Time._time + w._seconds;
                return;
            }
        }
    }
}
