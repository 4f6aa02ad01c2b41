using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Taps at a point: the Tap clip, or with hold the press (Tap_Down) and the lift (Tap_Up) as two clips.
    /// </summary>
    public class Tap : Gesture
    {
        Vector3 position;
        bool hold;

        public Tap(Vector3 position, bool hold = false)
        {
            this.position = position;
            this.hold = hold;
        }

        protected override float Length =>
            hold ? FingerUtils.TAP_DOWN_ANIM_LENGTH + FingerUtils.TAP_UP_ANIM_LENGTH : FingerUtils.TAP_ANIM_LENGTH;

        protected override void Apply(float t)
        {
            finger.transform.position = position;
            if (!hold)
            {
                Phase(0, FingerAnimations.Tap.ToString());
            }
            else if (t < FingerUtils.TAP_DOWN_ANIM_LENGTH)
            {
                Phase(0, FingerAnimations.Tap_Down.ToString());
            }
            else
            {
                Phase(1, FingerAnimations.Tap_Up.ToString());
            }
        }

        public Tap SetLoops(int cycles) { return SetLoops<Tap>(cycles); }
    }
}
