/*
 * A tutorial step that plays the finger's double-tap clip, once per cycle, at a point fixed when
 * the step is built.
 */
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Plays the Double_Tap clip where the target is at build time.</summary>
    public class DoubleTap : Gesture
    {
        Vector3 position;

        public DoubleTap(Transform target)
        {
            // Vector3 is a struct, so later moves of target are not followed.
            position = target.position;
        }

        protected override float Length => FingerUtils.DOUBLE_TAP_ANIM_LENGTH;

        protected override void Apply(float t)
        {
            finger.transform.position = position;
            // Phase plays the clip only on entering phase 0, so later frames of the cycle leave it
            // running.
            Phase(0, FingerAnimations.Double_Tap.ToString());
        }

        public DoubleTap SetLoops(int cycles) { return SetLoops<DoubleTap>(cycles); }
    }
}
