using DG.Tweening;
using System.Collections.Generic;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// One step of a finger tutorial. A step builds its tweens with tParams(), so its loops, delay and callbacks
    /// apply, and the tween's completion ends the step.
    /// </summary>
    public abstract class TutorialPrimitiveBase
    {
        protected Finger finger;

        protected List<TweenCallback> onCompleteCallbacks = new List<TweenCallback>();
        protected List<TweenCallback> onUpdateCallbacks = new List<TweenCallback>();
        protected List<TweenCallback> onStepCompleteCallbacks = new List<TweenCallback>();
        protected List<TweenCallback> onStartCallbacks = new List<TweenCallback>();
        protected List<TweenCallback> onPauseCallbacks = new List<TweenCallback>();

        protected int loops = 1;
        protected LoopType loopType = LoopType.Restart;
        protected float delay;

        TweenCallback finished;

        // The finger already exists when a step is built (FingerManager.Init first).
        protected TutorialPrimitiveBase()
        {
            finger = FingerManager.Finger;
        }

        public abstract void Kill();
        public abstract void Pause();
        /// <summary>Ends the step at once: tweens killed, complete callbacks run.</summary>
        public abstract void Complete();

        protected virtual void CreateTweens()
        {
            // The finger is hidden between tutorials; a step shows it as it starts.
            finger.Show();
        }

        protected virtual void DefineAnimation()
        {
        }

        /// <summary>Starts the step on the shared finger; finished runs when its tween completes.</summary>
        internal void Play(TweenCallback finished)
        {
            if (finger == null)
            {
                finger = FingerManager.Finger;
            }
            this.finished = finished;
            CreateTweens();
            DefineAnimation();
        }

        /// <summary>Stops the step without completing it (the tutorial was hidden or taken over).</summary>
        internal void Stop()
        {
            Pause();
            StartCallbacks(onPauseCallbacks);
            Kill();
        }

        protected void StartCallbacks(List<TweenCallback> callbacks)
        {
            for (int i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]?.Invoke();
            }
        }

        protected TweenParams tParams()
        {
            return new TweenParams()
                .SetLoops(loops, loopType)
                .SetDelay(delay)
                .OnStart(() => StartCallbacks(onStartCallbacks))
                .OnUpdate(() => StartCallbacks(onUpdateCallbacks))
                .OnStepComplete(() => StartCallbacks(onStepCompleteCallbacks))
                .OnComplete(() =>
                {
                    StartCallbacks(onCompleteCallbacks);
                    finished?.Invoke();
                });
        }

        protected T OnComplete<T>(TweenCallback callback) where T : TutorialPrimitiveBase
        {
            onCompleteCallbacks.Add(callback);
            return (T)this;
        }

        protected T SetDelay<T>(float delay) where T : TutorialPrimitiveBase
        {
            this.delay = delay;
            return (T)this;
        }

        /// <summary>Cycles of the step; -1 repeats it until the tutorial moves on.</summary>
        protected T SetLoops<T>(int cycles) where T : TutorialPrimitiveBase
        {
            loops = cycles;
            return (T)this;
        }

        protected T OnPause<T>(TweenCallback callback) where T : TutorialPrimitiveBase
        {
            onPauseCallbacks.Add(callback);
            return (T)this;
        }

        protected T OnStart<T>(TweenCallback callback) where T : TutorialPrimitiveBase
        {
            onStartCallbacks.Add(callback);
            return (T)this;
        }

        protected T OnStepComplete<T>(TweenCallback callback) where T : TutorialPrimitiveBase
        {
            onStepCompleteCallbacks.Add(callback);
            return (T)this;
        }
    }
}
