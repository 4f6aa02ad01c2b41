/*
 * Holds Animator and Camera extension helpers, plus a component that classifies Camera.main's
 * aspect once in Awake. Each camera helper truncates aspect × 100 to an integer and picks among
 * values given for 18:9, 16:9 and 4:3 bands, but the bands and the fallbacks differ slightly
 * between helpers.
 */
using UnityEngine;
using DG.Tweening;

public static class CustomComponentsExtensions
{
    /// <summary>
    /// Scans the controller's clips in order and returns the length in seconds of the first exact
    /// name match, or 0 when none matches; an animator with no controller assigned throws here.
    /// </summary>
    public static float GetClipLength(this Animator self, string clipName)
    {
        RuntimeAnimatorController ac = self.runtimeAnimatorController;
        foreach (var clip in ac.animationClips)
        {
            if (clip.name == clipName) return clip.length;
        }
        return 0f;
    }

    public static void DOOrthoSize(this Camera camera,float r18_9,float r16_9, float r4_3)
    {
        int ratioParent = (int)( camera.aspect * 100);
        // 155–190 give r16_9, 191–220 give r18_9 and 130–140 give r4_3; anything else, e.g. 150 or
        // 230, gets r18_9.
        if (ratioParent == 177 || (ratioParent <= 190 && ratioParent >= 155))
            camera.orthographicSize = r16_9;
        else if (ratioParent == 200 || (ratioParent <= 220 && ratioParent >= 190))
            camera.orthographicSize = r18_9;
        else if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))
            camera.orthographicSize = r4_3;
        else
            camera.orthographicSize = r18_9;
    }
    public static Tween DOOrthoSize(this Camera camera, float r18_9, float r16_9, float r4_3, float time)
    {
        int ratioParent = (int)(camera.aspect * 100);
        // Uses the same bands as the instant version, but unmatched ratios tween to r16_9 instead;
        // the two-argument DOOrthoSize called here is DOTween's, not a recursive call.
        if (ratioParent == 177 || (ratioParent <= 190 && ratioParent >= 155))
            return camera.DOOrthoSize(r16_9, time);
        else if (ratioParent == 200 || (ratioParent <= 220 && ratioParent >= 190))
            return camera.DOOrthoSize(r18_9, time);
        else if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))
            return camera.DOOrthoSize(r4_3, time);
        else
            return camera.DOOrthoSize(r16_9, time);
    }

    public static void DOCameraMove(this Camera camera, Vector3 r18_9, Vector3 r16_9, Vector3 r4_3)
    {
        int ratioParent = (int)(camera.aspect * 100);
        // The 18:9 band stops at 210 here, so 211–220 (e.g. 216) fall through to r16_9, as does
        // anything else unmatched.
        if (ratioParent == 177 || (ratioParent <= 190 && ratioParent >= 155))
            camera.transform.position = r16_9;
        else if (ratioParent == 200 || (ratioParent <= 210 && ratioParent >= 190))
            camera.transform.position = r18_9;
        else if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))
            camera.transform.position = r4_3;
        else
            camera.transform.position = r16_9;
    }
    public static Tween DOCameraMove(this Camera camera, Vector3 r18_9, Vector3 r16_9, Vector3 r4_3, float time)
    {
        int ratioParent = (int)(camera.aspect * 100);
        // Uses the same bands as the instant move and returns DOTween's position tween on the
        // camera's transform.
        if (ratioParent == 177 || (ratioParent <= 190 && ratioParent >= 155))
            return camera.transform.DOMove(r16_9, time);
        else if (ratioParent == 200 || (ratioParent <= 210 && ratioParent >= 190))
            return camera.transform.DOMove(r18_9, time);
        else if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))
            return camera.transform.DOMove(r4_3, time);
        else
            return camera.transform.DOMove(r16_9, time);
    }

}

namespace old
{
    public class CameraAspectBehaviour : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so the last instance to wake wins, and it is null before any has woken.
        /// </summary>
        public static CameraAspectBehaviour instance;
        public Aspects aspect;


        private void Awake()
        {
            instance = this;
            aspect = GetAspect();
        }

        private Aspects GetAspect()
        {
            // Needs a camera tagged MainCamera; without one Camera.main is null and this line
            // throws.
            int ratioParent = (int)( Camera.main.aspect * 100 );//for iPhone 5 and iPad
            if (ratioParent == 177 || (ratioParent < 180 && ratioParent > 170))
            {
                // 171–179, e.g. 177 for 16:9, count as wide.
                aspect = Aspects.wide;
            }
            else if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))
            {
                aspect = Aspects.iPad;
            }
            else if (ratioParent == 160 || ratioParent <= 170 && ratioParent >= 159)
            {
                // Because && binds tighter than ||, this band is 160 or 159–170, so 16:10 (160)
                // lands here, while 141–158 (e.g. 150) and 180 and up fall to other.
                aspect = Aspects.t1610;
            }
            else
            {
                aspect = Aspects.other;
            }
            return aspect;
        }


    }

}
