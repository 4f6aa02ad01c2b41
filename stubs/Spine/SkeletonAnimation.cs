// Stands in for spine-unity's SkeletonAnimation: keeps the animation state of a skeleton and advances it by the
// frame's scaled time; nothing is rendered.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        // Same object as AnimationState.
        public Spine.AnimationState state;

        public Spine.AnimationState AnimationState => state;

        public SkeletonAnimation()
        {
            state = new Spine.AnimationState(() => skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : null);
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
