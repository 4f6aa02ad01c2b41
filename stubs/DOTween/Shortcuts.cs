// Stand-in for DOTween (DG.Tweening): the shortcut extensions (DOMove, DOScale, DOFade...), DOVirtual and
// the tween settings/control extensions (SetEase, SetLoops, OnComplete, SetAs, Kill, WaitForCompletion).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float k) => a + (b - a) * k;
        static Vector3 L(Vector3 a, Vector3 b, float k) => new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k));
        static Color L(Color a, Color b, float k) => new Color(L(a.r, b.r, k), L(a.g, b.g, k), L(a.b, b.b, k), L(a.a, b.a, k));

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return new Tweener(t, duration, () => { Vector3 s = t.position; return k => t.position = L(s, end, k); });
        }

        public static Tweener DOMoveX(this Transform t, float end, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                float s = t.position.x;
                return k => { Vector3 p = t.position; p.x = L(s, end, k); t.position = p; };
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return new Tweener(t, duration, () => { Vector3 s = t.localPosition; return k => t.localPosition = L(s, end, k); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                float s = t.localPosition.x;
                return k => { Vector3 p = t.localPosition; p.x = L(s, end, k); t.localPosition = p; };
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return new Tweener(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = L(s, end, k); });
        }

        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return t.DOScale(new Vector3(end, end, end), duration);
        }

        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                float s = t.localScale.x;
                return k => { Vector3 v = t.localScale; v.x = L(s, end, k); t.localScale = v; };
            });
        }

        /// Fast: from the current world euler angles to `end`, each axis the short way round.
        /// LocalAxisAdd: adds `end` to the local euler angles.
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
                return new Tweener(t, duration, () => { Vector3 s = t.localEulerAngles; return k => t.localEulerAngles = s + end * k; });
            return new Tweener(t, duration, () =>
            {
                Vector3 s = t.eulerAngles;
                Vector3 d = new Vector3(DeltaAngle(s.x, end.x), DeltaAngle(s.y, end.y), DeltaAngle(s.z, end.z));
                return k => t.eulerAngles = s + d * k;
            });
        }

        /// Moves the position from where it is through the points, at even speed along the polyline
        /// (CatmullRom moves the same way; the resolution is not needed).
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(t, duration, () =>
            {
                List<Vector3> pts = new List<Vector3> { t.position };
                pts.AddRange(path);
                float[] at = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++)
                    at[i] = at[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                float total = at[pts.Count - 1];
                return k =>
                {
                    if (total <= 0)
                    {
                        t.position = pts[pts.Count - 1];
                        return;
                    }
                    float d = k * total;
                    int i = 1;
                    while (i < pts.Count - 1 && at[i] < d)
                        i++;
                    float seg = at[i] - at[i - 1];
                    t.position = L(pts[i - 1], pts[i], seg > 0 ? (d - at[i - 1]) / seg : 1);
                };
            });
        }

        /// Random offsets of the local position around the start, fading out, back at the start at the end.
        /// vibrato: shakes per second; randomness (0..180): how far a shake strays from plain back-and-forth.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration));
                float r = Mathf.Clamp01(randomness / 180f);
                Vector3[] off = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float fade = 1f - (float)i / n, sign = i % 2 == 0 ? 1 : -1;
                    Func<float, float> one = c => c * fade * (sign * (1 - r) + UnityEngine.Random.Range(-1f, 1f) * r);
                    off[i] = new Vector3(one(strength.x), one(strength.y), one(strength.z));
                }
                return k =>
                {
                    float f = Mathf.Clamp01(k) * n;
                    int i = Math.Min((int)f, n - 1);
                    t.localPosition = s + L(off[i], off[i + 1], f - i);
                };
            });
        }

        public static Tweener DOOrthoSize(this Camera cam, float end, float duration)
        {
            return new Tweener(cam, duration, () => { float s = cam.orthographicSize; return k => cam.orthographicSize = L(s, end, k); });
        }

        public static Tweener DOFade(this Image img, float end, float duration)
        {
            return new Tweener(img, duration, () =>
            {
                float s = img.color.a;
                return k => { Color c = img.color; c.a = L(s, end, k); img.color = c; };
            });
        }

        public static Tweener DOFade(this SpriteRenderer sr, float end, float duration)
        {
            return new Tweener(sr, duration, () =>
            {
                float s = sr.color.a;
                return k => { Color c = sr.color; c.a = L(s, end, k); sr.color = c; };
            });
        }

        public static Tweener DOColor(this SpriteRenderer sr, Color end, float duration)
        {
            return new Tweener(sr, duration, () => { Color s = sr.color; return k => sr.color = L(s, end, k); });
        }

        /// Kills every running tween whose target is this component or its transform.
        public static void DOKill(this Component c, bool complete = false)
        {
            Transform tr = c.transform;
            foreach (Tween t in DOTween.Running())
            {
                // Unlike DOTween, whose DOKill kills only tweens whose target is the component
                // itself, this stub also kills tweens targeting its transform, so a
                // SpriteRenderer's DOKill here also stops a DOMove on its GameObject.
                if (t.active && t.owner == null && (t.target == (object)c || t.target == (object)tr))
                    t.Kill(complete);
            }
        }
    }

    public static class DOVirtual
    {
        /// Calls back after `delay` seconds (unscaled time unless ignoreTimeScale is false).
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tweener(null, delay, null) { onComplete = callback, unscaled = ignoreTimeScale };
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => k => onVirtualUpdate?.Invoke(from + (to - from) * k));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// Takes the loops, delay and the callbacks that the params set.
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            t.loops = p.loops;
            t.loopType = p.loopType;
            t.delay = p.delay;
            t.onStart = p.onStart ?? t.onStart;
            t.onUpdate = p.onUpdate ?? t.onUpdate;
            t.onStepComplete = p.onStepComplete ?? t.onStepComplete;
            t.onComplete = p.onComplete ?? t.onComplete;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// Stops the tween without callbacks; with complete, jumps to the end and runs OnComplete first.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete)
                t.Complete();
            t.active = false;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
    }
}
