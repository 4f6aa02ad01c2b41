/*
 * A tutorial step that holds the finger at a fixed point and plays the pointing clip of one
 * direction, timed and looped by the Gesture timer.
 */
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Plays the "Point_" clip of the direction at a point.</summary>
    public class Point : Gesture
    {
        Vector3 position;
        Directions direction;

        public Point(Vector3 position, Directions direction)
        {
            this.position = position;
            this.direction = direction;
        }

        /// <summary>
        /// Length is the clip's duration, so each Restart cycle plays the clip once.
        /// </summary>
        protected override float Length => FingerUtils.POINT_ANIM_LENGTH;

        protected override void Apply(float t)
        {
            finger.transform.position = position;
            // Directions.Up gives "Point_Up", the one name also listed in FingerAnimations.
            Phase(0, "Point_" + direction);
        }

        public Point SetLoops(int cycles) { return SetLoops<Point>(cycles); }
    }
}
