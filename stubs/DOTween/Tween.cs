// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens sit in DOTween's active list and advance once per engine frame from
    /// Host.FrameStarted. A top-level tween counts down its delay, then Goto clamps its play time,
    /// splits it into loop and local time and applies it, completing at the end and, with autoKill,
    /// killing itself. A sequence takes the tweens it holds out of the active list and drives them
    /// by its own local time, rewinding them on each new loop. The settings extensions change
    /// fields in place and return the same tween for chaining.
    /// </summary>
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InSine, OutSine, InOutSine }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, position;
        internal int loops = 1, lastLoop;
        internal bool autoKill = true, playing = true, killed, completed, independentUpdate;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Per-frame advance of a top-level tween: delay first, then play time.
        internal void Advance(float dt)
        {
            if (!playing || killed || completed) return;
            if (delayLeft > 0f) { delayLeft -= dt; if (delayLeft > 0f) return; dt = -delayLeft; delayLeft = 0f; }
            Goto(position + dt);
        }

        // Moves to play time pos (delay excluded), applies the values, completes at the end.
        internal void Goto(float pos)
        {
            if (killed) return;
            float full = FullDuration;
            position = Math.Max(0f, Math.Min(pos, full));
            int loop; float local;
            if (duration <= 0f) { loop = 0; local = 0f; }
            else if (position >= full) { loop = loops - 1; local = duration; }
            else { loop = (int)(position / duration); local = position - loop * duration; }
            Apply(local, loop);
            lastLoop = loop;
            if (position >= full && !completed)
            {
                completed = true;
                playing = false;
                onComplete?.Invoke();
                if (autoKill && parent == null) Kill();
            }
        }

        internal abstract void Apply(float local, int loop);
        internal virtual void Rewind() { completed = false; position = 0f; lastLoop = 0; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
            playing = false;
            DOTween.active.Remove(this);
            if (this is Sequence s) s.KillNested();
        }

        public void Complete()
        {
            if (killed || loops < 0) return;
            delayLeft = 0f;
            Goto(FullDuration);
        }

        public bool IsActive() => !killed;
        public void Play() { if (!killed) playing = true; }
        public void Pause() { if (!killed) playing = false; }
    }

    public class Tweener : Tween
    {
        internal Action startup;          // captures the start value, when first played
        internal Action<float> setter;    // applies the eased fraction
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        bool started;

        internal override void Apply(float local, int loop)
        {
            if (!started) { started = true; startup?.Invoke(); }
            float t = duration <= 0f ? 1f : local / duration;
            setter(Evaluate(t));
        }

        internal override void Rewind() { base.Rewind(); if (started) setter(Evaluate(0f)); }

        float Evaluate(float t)
        {
            if (curve != null)
            {
                var k = curve.keys;
                float len = k != null && k.Length > 0 ? k[k.Length - 1].time : 1f;
                return curve.Evaluate(t * len);
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                default: return -t * (t - 2f); // OutQuad, the default ease
            }
        }
    }

    public class Sequence : Tween
    {
        class Entry { public Tween tween; public float start; public bool done; }
        readonly List<Entry> entries = new List<Entry>();
        float lastInsert;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence PrependInterval(float interval)
        {
            foreach (var e in entries) e.start += interval;
            duration += interval;
            lastInsert += interval;
            return this;
        }

        public Sequence Insert(float at, Tween t)
        {
            if (t == null || t.killed) return this;
            DOTween.active.Remove(t);
            t.parent = this;
            t.autoKill = false;
            t.delay = t.delayLeft = 0f;             // a nested tween's delay does not apply
            if (t.loops < 0) t.loops = 1;           // nor its infinite loops
            entries.Add(new Entry { tween = t, start = at });
            lastInsert = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Apply(float local, int loop)
        {
            if (loop != lastLoop)
            {
                // A new loop: finish the previous one, then rewind the nested tweens (last first).
                Run(duration);
                RewindNested();
            }
            Run(local);
        }

        void Run(float local)
        {
            foreach (var e in entries.ToArray())
            {
                if (e.done || e.tween.killed || local < e.start) continue;
                e.tween.Goto(local - e.start);
                e.done = local >= e.start + e.tween.FullDuration;
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            RewindNested();
        }

        void RewindNested()
        {
            for (int i = entries.Count - 1; i >= 0; i--) { entries[i].tween.Rewind(); entries[i].done = false; }
        }

        internal void KillNested() { foreach (var e in entries) e.tween.Kill(); }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Host.FrameStarted += Update;
            Host.WorldReset += () => { foreach (var t in active.ToArray()) t.killed = true; active.Clear(); };
        }

        static void Update()
        {
            foreach (var t in active.ToArray())
                if (!t.killed && t.parent == null) t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        public static Sequence Sequence() => Register(new Sequence(), null);

        internal static T Register<T>(T t, object target) where T : Tween
        {
            t.target = target;
            active.Add(t);
            return t;
        }

        // Builds a tweener: startup captures the start value when the tween first plays; setter applies the eased fraction.
        internal static Tweener Make(object target, float duration, Action startup, Action<float> setter)
            => Register(new Tweener { duration = duration, startup = startup, setter = setter }, target);

        // Kills the top-level tweens of a target; returns how many.
        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
            => DOTween.Make(null, duration, null, e => onVirtualUpdate(from + (to - from) * e));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        { if (t is Tweener tw) { tw.ease = ease; tw.curve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        { if (t is Tweener tw) tw.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        { if (t.parent == null && t.position <= 0f) t.delay = t.delayLeft = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        { if (t.parent == null) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        /// <summary>
        /// The UpdateType argument is ignored in this stub, so every tween advances at the host's
        /// frame start; DOTween itself runs Late and Fixed tweens in LateUpdate and FixedUpdate,
        /// and Manual ones only through its manual update.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        { t.independentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
