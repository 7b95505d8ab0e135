// Stand-in for the game engine (Unity): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Yielded, it is run as a nested routine that waits (one frame at a time) while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) => _predicate = predicate;
        public override bool keepWaiting => !_predicate();
    }

    // An operation that finishes later; stand-ins derive their requests from it and call SetDone when finished.
    public class AsyncOperation : CustomYieldInstruction
    {
        Action<AsyncOperation> _completed;
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Unity's AsyncOperation derives from YieldInstruction; here it is a
        /// CustomYieldInstruction, so a routine that yields it runs it as a nested routine that
        /// checks isDone once per frame.
        /// </summary>
        public override bool keepWaiting => !isDone;
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else _completed += value; }
            remove => _completed -= value;
        }
        internal void SetDone()
        {
            if (isDone) return;
            isDone = true; progress = 1f;
            var c = _completed; _completed = null;
            c?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Update, Fixed, EndOfFrame, Other }
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        readonly List<Coroutine> _waiters = new List<Coroutine>();
        Wait _wait;
        int _frame, _tick;
        float _resumeAt = float.NegativeInfinity;
        internal readonly IEnumerator Root;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; Root = routine; _stack.Push(routine); }

        internal void Stop()
        {
            if (Done) return;
            Done = true;
            _owner._coroutines.RemoveRef(this);
            foreach (var w in _waiters.ToArray()) if (!w.Done) w.Advance();
            _waiters.Clear();
        }

        internal void TryResume(Wait phase, int tick)
        {
            if (Done || _wait != phase || _tick >= tick) return;
            if (!Object.Alive(_owner) || !_owner.gameObject.activeInHierarchy) { Stop(); return; }
            if (phase == Wait.Update && (Time.frameCount <= _frame || Time.time < _resumeAt)) return;
            Advance();
        }

        // Runs the routine up to its next yield and records what it waits on.
        internal void Advance()
        {
            while (!Done)
            {
                var top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { World.Report(e); Stop(); return; }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                _frame = Time.frameCount; _tick = World.Tick; _resumeAt = float.NegativeInfinity;
                switch (top.Current)
                {
                    case IEnumerator nested: _stack.Push(nested); continue;
                    case WaitForSeconds w: _wait = Wait.Update; _resumeAt = Time.time + w.m_Seconds; return;
                    case WaitForFixedUpdate _: _wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: _wait = Wait.EndOfFrame; return;
                    case Coroutine c when !c.Done: _wait = Wait.Other; c._waiters.Add(this); return;
                    case Coroutine _: continue;
                    default: _wait = Wait.Update; return;
                }
            }
        }
    }
}
