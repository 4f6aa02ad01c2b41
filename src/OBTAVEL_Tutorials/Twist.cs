/*
 * A tutorial step that holds the finger at a fixed point and plays the twist clip of one rotation
 * direction, timed and looped by the Gesture timer.
 */
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Plays the "Twist_" clip of the rotation direction at a point.</summary>
    public class Twist : Gesture
    {
        Vector3 position;
        RotationType type;

        public Twist(Vector3 position, RotationType type)
        {
            this.position = position;
            this.type = type;
        }

        /// <summary>
        /// Length is the clip's duration, so each Restart cycle plays the clip once.
        /// </summary>
        protected override float Length => FingerUtils.TWIST_ANIM_LENGTH;

        protected override void Apply(float t)
        {
            finger.transform.position = position;
            // RotationType.ClockWise gives "Twist_ClockWise", the name FingerAnimations also
            // lists.
            Phase(0, "Twist_" + type);
        }

        public Twist SetLoops(int cycles) { return SetLoops<Twist>(cycles); }
    }
}
