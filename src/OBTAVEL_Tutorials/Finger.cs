using Spine.Unity;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// The shared hint finger: a Spine hand that the tutorial steps move and animate.
    /// </summary>
    public class Finger : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;

        public void SetAnimation(FingerAnimations clip1, FingerAnimations clip2, bool loop)
        {
            SetAnimation(clip1 == FingerAnimations.None ? string.Empty : clip1.ToString(),
                clip2 == FingerAnimations.None ? string.Empty : clip2.ToString(), loop);
        }

        /// <summary>Plays clip1, then clip2 if it is not empty; loop applies to the last clip.</summary>
        public void SetAnimation(string clip1, string clip2, bool loop)
        {
            skeletonAnimation.timeScale = 1;
            skeletonAnimation.SetSpineAnimation(clip1, clip2, false, 0, 0, loop);
        }

        /// <summary>Freezes the clip on its current frame until the next SetAnimation.</summary>
        public void Pause()
        {
            skeletonAnimation.timeScale = 0;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
