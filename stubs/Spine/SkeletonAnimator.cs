// Stands in for spine-unity's SkeletonAnimator (a skeleton posed by a Mecanim Animator) and its translator.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        public class MecanimTranslator
        {
            // False keeps the last pose when a clip ends instead of returning to the setup pose.
            public bool autoReset = true;
        }

        public Skeleton skeleton = new Skeleton();
        readonly MecanimTranslator translator = new MecanimTranslator();

        public Skeleton Skeleton => skeleton;
        public MecanimTranslator Translator => translator;
    }
}
