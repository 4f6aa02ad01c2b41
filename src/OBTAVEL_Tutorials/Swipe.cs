using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Swipe from one point to another (press, slide for the swipe clip's length, lift), or the "Swipe_" clip of
    /// a direction played on a target.
    /// </summary>
    public class Swipe : Gesture
    {
        Vector3[] points;
        string clip;

        public Swipe(Vector3 from, Vector3 to)
        {
            points = new[] { from, to };
        }

        public Swipe(Transform target, Directions direction)
        {
            points = new[] { target.position };
            clip = "Swipe_" + direction;
        }

        protected override float Length =>
            clip != null ? FingerUtils.SWIPE_ANIM_LEENGTH : SlideLength(FingerUtils.SWIPE_ANIM_LEENGTH, true);

        protected override void Apply(float t)
        {
            if (clip != null)
            {
                finger.transform.position = points[0];
                Phase(0, clip);
            }
            else
            {
                Slide(t, points, PathType.Linear, FingerUtils.SWIPE_ANIM_LEENGTH, true);
            }
        }

        public Swipe SetLoops(int cycles) { return SetLoops<Swipe>(cycles); }
    }
}
