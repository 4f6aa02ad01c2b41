// Stand-in for DOTween (DG.Tweening): tween types, eases, TweenParams and the per-frame runner
// driven by the engine stand-in (Host.tweenUpdate, cleared on Host.onReset).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InSine, OutQuad, InOutCubic, OutBack, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, LocalAxisAdd }

    /// Base of every tween. Time runs from the first update (delay first); values are captured then.
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, stepsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, isComplete, started, unscaled;
        internal Sequence owner;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        /// Shows the state at `pos` seconds into one loop (0..duration).
        internal abstract void Render(float pos);

        int LoopCount => loops == 0 ? 1 : loops;
        internal float FullDuration => duration * Math.Max(LoopCount, 1);

        /// Renders `time` seconds into the whole tween, loops included.
        internal void RenderAt(float time, bool end)
        {
            if (end || duration <= 0)
            {
                Render(loopType == LoopType.Yoyo && LoopCount > 0 && LoopCount % 2 == 0 ? 0 : duration);
                return;
            }
            int k = (int)(time / duration);
            float p = time - k * duration;
            Render(loopType == LoopType.Yoyo && k % 2 == 1 ? duration - p : p);
        }

        internal void Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                DOTween.Fire(onStart);
                if (!active)
                    return;
            }
            elapsed += dt;
            int steps = duration > 0 ? (int)Math.Min(elapsed / duration, int.MaxValue - 1) : 1;
            bool end = duration <= 0 || (LoopCount > 0 && steps >= LoopCount);
            if (end)
                steps = Math.Max(LoopCount, 1);
            RenderAt(elapsed, end);
            DOTween.Fire(onUpdate);
            while (stepsDone < steps && active)
            {
                stepsDone++;
                DOTween.Fire(onStepComplete);
            }
            if (end && active)
            {
                isComplete = true;
                active = false;
                DOTween.Fire(onComplete);
            }
        }

        /// Jumps to the end and runs OnComplete (Kill(true)).
        internal void Complete()
        {
            if (!active)
                return;
            if (!DOTween.TargetGone(this))
                RenderAt(FullDuration, true);
            isComplete = true;
            active = false;
            DOTween.Fire(onComplete);
        }
    }

    /// A tween of one value: `setup` captures the start on the first render and returns the setter
    /// that takes the eased progress (0..1, may overshoot).
    public class Tweener : Tween
    {
        Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target, duration)
        {
            this.setup = setup;
        }

        internal override void Render(float pos)
        {
            if (setup == null)
                return;
            if (apply == null)
                apply = setup();
            apply(DOTween.Evaluate(ease, duration > 0 ? pos / duration : 1));
        }
    }

    /// Tweens played one after another; loops as a whole.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> starts = new List<float>();

        internal Sequence() : base(null, 0) { }

        /// <summary>
        /// Appends in every case, even to a sequence that has already started or a tween that
        /// already sits in another sequence; DOTween instead refuses such an append and leaves the
        /// sequence as it was.
        /// </summary>
        public Sequence Append(Tween t)
        {
            if (t == null)
                return this;
            t.owner = this;
            children.Add(t);
            starts.Add(duration);
            duration += t.FullDuration;
            return this;
        }

        internal override void Render(float pos)
        {
            for (int i = 0; i < children.Count; i++)
            {
                if (pos < starts[i] && i > 0)
                    break;
                float local = Math.Max(0, pos - starts[i]);
                children[i].RenderAt(local, local >= children[i].FullDuration);
            }
        }
    }

    /// Settings handed to tweens through SetAs.
    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal float delay;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        public TweenParams SetLoops(int loops, LoopType? loopType = null)
        {
            this.loops = loops;
            if (loopType.HasValue)
                this.loopType = loopType.Value;
            return this;
        }

        public TweenParams SetDelay(float delay) { this.delay = delay; return this; }
        public TweenParams OnStart(TweenCallback action) { onStart = action; return this; }
        public TweenParams OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public TweenParams OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    /// What WaitForCompletion yields: waits while the tween is active and not complete.
    class TweenWait : YieldInstruction
    {
        readonly Tween tween;
        internal TweenWait(Tween tween) { this.tween = tween; }
        internal override bool KeepWaiting() => tween != null && tween.active && !tween.isComplete;
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Host.tweenUpdate += Update;
                Host.onReset += Clear;
            }
            tweens.Add(t);
        }

        internal static bool TargetGone(Tween t) => t.target is UnityEngine.Object o && o == null;

        /// Running top-level tweens, oldest first (a snapshot: safe to kill or create while iterating).
        internal static Tween[] Running() => tweens.ToArray();

        static void Update()
        {
            foreach (Tween t in Running())
            {
                if (!t.active || t.owner != null)
                    continue;
                if (TargetGone(t))
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogError("DOTween: tween failed and was dropped: " + e);
                }
            }
            tweens.RemoveAll(t => !t.active || t.owner != null);
        }

        static void Clear()
        {
            foreach (Tween t in tweens)
                t.active = false;
            tweens.Clear();
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null)
                return;
            try
            {
                cb();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: exception in a tween callback: " + e);
            }
        }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                case Ease.OutBack:
                    {
                        float s = 1.70158f, u = t - 1;
                        return u * u * ((s + 1) * u + s) + 1;
                    }
                case Ease.OutElastic:
                    return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return t * (2 - t);
            }
        }
    }
}
