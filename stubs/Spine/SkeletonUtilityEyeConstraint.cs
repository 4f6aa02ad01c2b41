// Stands in for spine-unity's SkeletonUtilityEyeConstraint (eyes that look toward a target within a radius).
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class SkeletonUtilityEyeConstraint : MonoBehaviour
    {
        public float radius = 0.5f;
        public Transform target;
    }
}
