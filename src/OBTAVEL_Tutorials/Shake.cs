using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>Plays the Shake clip where the target is at build time, or on a parent it follows.</summary>
    public class Shake : Gesture
    {
        Vector3 position;
        Transform parent;

        public Shake(Transform target)
        {
            position = target.position;
        }

        protected override float Length => FingerUtils.SHAKE_ANIM_LENGTH;

        protected override void Apply(float t)
        {
            finger.transform.position = parent != null ? parent.position : position;
            Phase(0, FingerAnimations.Shake.ToString());
        }

        public Shake SetLoops(int cycles) { return SetLoops<Shake>(cycles); }

        /// <summary>The finger follows parent's position every frame instead of the fixed point.</summary>
        public Shake SetParent(Transform parent)
        {
            this.parent = parent;
            return this;
        }
    }
}
