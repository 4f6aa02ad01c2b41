using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Picks up at the start (press), carries along the path in the given time and drops (lift).</summary>
    public class DragNDrop : Gesture
    {
        Vector3[] points;
        float time;
        PathType pathType;

        public DragNDrop(Vector3 from, Vector3 to, float time)
        {
            points = new[] { from, to };
            this.time = time;
            pathType = PathType.Linear;
        }

        /// <summary>The path's points are read at build time; PathMode is not used (nothing turns the finger).</summary>
        public DragNDrop(Transform[] path, float time, PathType pathType, PathMode pathMode)
        {
            points = System.Array.ConvertAll(path, p => p.position);
            this.time = time;
            this.pathType = pathType;
        }

        protected override float Length => SlideLength(time, true);

        protected override void Apply(float t)
        {
            Slide(t, points, pathType, time, true);
        }

        public DragNDrop SetLoops(int cycles) { return SetLoops<DragNDrop>(cycles); }
    }
}
