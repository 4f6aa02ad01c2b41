using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Presses at the start and drags along the path in the given time, without lifting.</summary>
    public class Drag : Gesture
    {
        Vector3[] points;
        float time;
        PathType pathType;

        /// <summary>The path's points are read at build time; PathMode is not used (nothing turns the finger).</summary>
        public Drag(Transform[] path, float time, PathType pathType, PathMode pathMode)
        {
            points = System.Array.ConvertAll(path, p => p.position);
            this.time = time;
            this.pathType = pathType;
        }

        protected override float Length => SlideLength(time, false);

        protected override void Apply(float t)
        {
            Slide(t, points, pathType, time, false);
        }

        /// <summary>Yoyo drags back along the path on every other cycle.</summary>
        public Drag SetLoops(int cycles, LoopType loopType = LoopType.Restart)
        {
            this.loopType = loopType;
            return SetLoops<Drag>(cycles);
        }
    }
}
