using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// A step driven by one linear timer running t from 0 to Length seconds; Apply(t) places and animates the
    /// finger, so loops (Yoyo too) and delay act on the whole gesture.
    /// </summary>
    public abstract class Gesture : TutorialPrimitiveBase
    {
        Tween tween;
        int phase;
        float last;

        protected abstract float Length { get; }
        protected abstract void Apply(float t);

        public override void Kill()
        {
            tween.KillAndClear();
        }

        protected override void CreateTweens()
        {
            base.CreateTweens();
            Kill();
            phase = -1;
            Run(0);
            tween = DOVirtual.Float(0, Length, Length, Run).SetAs(tParams()).SetEase(Ease.Linear);
        }

        void Run(float t)
        {
            // Time running back to the start is a new Restart cycle: its clips play from the start again.
            if (t < last && loopType == LoopType.Restart)
            {
                phase = -1;
            }
            last = t;
            Apply(t);
        }

        /// <summary>Plays clip when the gesture enters phase index (null clip: keep the current one).</summary>
        protected void Phase(int index, string clip)
        {
            if (phase != index)
            {
                phase = index;
                if (clip != null)
                {
                    finger.SetAnimation(clip, string.Empty, false);
                }
            }
        }

        public override void Pause()
        {
            finger.Pause();
        }

        public override void Complete()
        {
            Kill();
            StartCallbacks(onCompleteCallbacks);
        }

        /// <summary>Seconds of a press, a slide of move seconds and, if release, the lift.</summary>
        protected static float SlideLength(float move, bool release)
        {
            return FingerUtils.TAP_DOWN_ANIM_LENGTH + move + (release ? FingerUtils.TAP_UP_ANIM_LENGTH : 0);
        }

        /// <summary>Press at the first point, slide along the points in move seconds, then lift if release.</summary>
        protected void Slide(float t, Vector3[] points, PathType type, float move, bool release)
        {
            float down = FingerUtils.TAP_DOWN_ANIM_LENGTH;
            finger.transform.position = PathPoint(points, move > 0 ? (t - down) / move : 1, type);
            if (t < down)
            {
                Phase(0, FingerAnimations.Tap_Down.ToString());
            }
            else if (!release || t < down + move)
            {
                Phase(1, null);
            }
            else
            {
                Phase(2, FingerAnimations.Tap_Up.ToString());
            }
        }

        /// <summary>Point at share s (0..1) of a path: straight segments, or a Catmull-Rom curve through the points.</summary>
        static Vector3 PathPoint(Vector3[] p, float s, PathType type)
        {
            int n = p.Length - 1;
            if (n <= 0)
            {
                return p[0];
            }
            float f = Mathf.Clamp01(s) * n;
            int i = Mathf.Min((int)f, n - 1);
            float u = f - i;
            if (type != PathType.CatmullRom)
            {
                return Vector3.Lerp(p[i], p[i + 1], u);
            }
            Vector3 p0 = p[Mathf.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Mathf.Min(i + 2, n)];
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }
    }
}
