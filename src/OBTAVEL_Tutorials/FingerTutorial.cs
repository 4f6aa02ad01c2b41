using DG.Tweening;
using System.Collections.Generic;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Plays its steps in order on the shared finger, the whole list SetLoops times (-1: until hidden). Only one
    /// tutorial drives the finger: playing one hides the one before.
    /// </summary>
    public class FingerTutorial
    {
        static FingerTutorial active;

        readonly TutorialPrimitiveBase[] steps;
        readonly List<TweenCallback> onUpdateCallbacks = new List<TweenCallback>();
        int step;
        int loops = 1;
        int loopsDone;
        Tween updater;

        public bool IsPlaying { get; private set; }

        public FingerTutorial(params TutorialPrimitiveBase[] steps)
        {
            this.steps = steps;
        }

        public FingerTutorial SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        /// <summary>Called every frame from Play until the tutorial ends, hidden or not.</summary>
        public FingerTutorial OnUpdate(TweenCallback callback)
        {
            onUpdateCallbacks.Add(callback);
            return this;
        }

        /// <summary>Starts from the first step.</summary>
        public void Play()
        {
            Hide();
            updater.KillAndClear();
            step = 0;
            loopsDone = 0;
            if (onUpdateCallbacks.Count > 0)
            {
                updater = DOVirtual.Float(0, 1, 1, a =>
                {
                    for (int i = 0; i < onUpdateCallbacks.Count; i++)
                    {
                        onUpdateCallbacks[i]();
                    }
                }).SetLoops(-1);
            }
            Show();
        }

        /// <summary>Shows the finger again and replays the current step from its start.</summary>
        public void Show()
        {
            if (IsPlaying || steps.Length == 0)
            {
                return;
            }
            if (active != null && active != this)
            {
                active.Hide();
            }
            active = this;
            IsPlaying = true;
            steps[step].Play(Next);
        }

        /// <summary>Hides the finger and stops the current step.</summary>
        public void Hide()
        {
            if (!IsPlaying)
            {
                return;
            }
            IsPlaying = false;
            steps[step].Stop();
            if (FingerManager.Finger != null)
            {
                FingerManager.Finger.Hide();
            }
        }

        /// <summary>Completes the current step and goes on to the next (shown only if playing).</summary>
        public void NextStep()
        {
            if (steps.Length == 0)
            {
                return;
            }
            steps[step].Complete();
            Next();
        }

        void Next()
        {
            if (++step == steps.Length)
            {
                step = 0;
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    // Done: the finger goes away; Show would start over.
                    IsPlaying = false;
                    FingerManager.Finger.Hide();
                    updater.KillAndClear();
                    return;
                }
            }
            if (IsPlaying)
            {
                steps[step].Play(Next);
            }
        }
    }
}
