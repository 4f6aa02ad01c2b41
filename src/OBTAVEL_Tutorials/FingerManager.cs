using Spine.Unity;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Owns the single finger shared by every tutorial; Init must run before any step is built.
    /// </summary>
    public static class FingerManager
    {
        const string SkeletonPath = "Finger/finger_skeleton";

        public static Finger Finger { get; private set; }

        /// <summary>
        /// Creates the finger once (again if it was destroyed), hidden, kept across scenes, and reads the clip
        /// lengths into FingerUtils.
        /// </summary>
        public static void Init()
        {
            if (Finger != null)
            {
                return;
            }
            var go = new GameObject("Finger");
            Object.DontDestroyOnLoad(go);
            var anim = go.AddComponent<SkeletonAnimation>();
            anim.skeletonDataAsset = new SkeletonDataAsset();
            anim.skeletonDataAsset.skeletonJSON = Resources.Load<TextAsset>(SkeletonPath);
            Finger = go.AddComponent<Finger>();
            Finger.skeletonAnimation = anim;
            Finger.Hide();
            FingerUtils.Init(anim.skeletonDataAsset);
        }
    }
}
