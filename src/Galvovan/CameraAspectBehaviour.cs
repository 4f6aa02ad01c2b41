/*
 * Sets the camera's orthographic size from its aspect once in Awake, and on 4:3 screens also
 * shifts and rescales the listed Resize objects, repositioning before rescaling. AspectCheck and
 * the static MainCameraAspect only classify the aspect, each with its own bands.
 */
using UnityEngine;

namespace Galvovan
{
    public class CameraAspectBehaviour : MonoBehaviour
    {
        public Resize[] toResize;

        [Header("Camera Settings")]
        public float cameraZoom18_9;
        public float cameraZoom16_9;
        public float cameraZoom4_3;
        public Camera camToResize;


        private void Awake()
        {
            // The ratio is truncated, not rounded: 16:9 gives 1.777…×100 = 177, 4:3 gives 133 and
            // 19.5:9 gives 216.
            int ratioParent = (int)( camToResize.aspect * 100);//for iPhone 5 and iPad

            print("aspect :" + ratioParent);

            if (ratioParent == 177 || (ratioParent < 180 && ratioParent > 170))//it works for all iPhones and iPods
            {
                // Catches 171–179; exactly 170 lands instead in the 141–170 branch below.
                camToResize.orthographicSize = cameraZoom16_9;
            }
            else   if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))//it works for iPad
            {
                camToResize.orthographicSize =  cameraZoom4_3;
                // Offsets are added to the current local position, not assigned, so every run
                // moves the objects further.
                Reposition(toResize);
                Rescale(toResize);
            }
            else  if (ratioParent == 200 || (ratioParent < 220 && ratioParent > 190))//it works for iPhone X
            {
                // Catches 191–219, e.g. 216 for a 19.5:9 screen.
                camToResize.orthographicSize = cameraZoom18_9;
            }
            else  if (ratioParent > 140 && ratioParent <= 170 )//it works for (Galaxy S3, S4, S5, S6 & S7)
            {
                // A 16:10 screen (160) lands here and gets the 16:9 zoom.
                camToResize.orthographicSize = cameraZoom16_9;
            }
            else
            {
                // Reached by anything below 130, by 180–190 and by 220 and up, e.g. 185 or 230,
                // all of which get the 4:3 zoom.
                camToResize.orthographicSize = cameraZoom4_3;
            }
      }

        private void Reposition(Resize[] items)
        {
            foreach (Resize item in items)
            {
                item.transform.localPosition = new Vector3(item.transform.localPosition.x + item.xOffset, item.transform.localPosition.y + item.yOffset, item.transform.localPosition.z);
            }
        }
        private void Rescale(Resize[] items)
        {
            foreach (Resize item in items)
            {
                // A scale of 0 leaves that item's scale untouched.
                if (item.scale != 0)
                {
                    // The Vector2 converts with z = 0, so the local z scale becomes 0.
                    item.transform.localScale = new Vector2(item.scale, item.scale);
                }
            }
        }


        /// <summary>
        /// True only for 156–189, 16:10 included; 4:3 and 18:9 screens both get false.
        /// </summary>
        public bool AspectCheck()
        {
            int ratioParent = (int)( camToResize.aspect * 100);//for iPhone 5 and iPad

            if (ratioParent == 177 || (ratioParent < 190 && ratioParent > 155))//it works for all iPhones and iPods
            {
                return true;
            }
            else  if (ratioParent == 133 || (ratioParent <= 140 && ratioParent >= 130))//it works for iPad
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Uses whatever camera is passed in; 190 goes to 16:9 because that band is tested first,
        /// 191–220 go to 18:9 and 130–140 go to 4:3.
        /// </summary>
        public static AspectRation MainCameraAspect(Camera camera)
        {
            int aprationOfParent = (int)( camera.aspect * 100);
            if (aprationOfParent == 177 || (aprationOfParent <= 190 && aprationOfParent >= 155))
            {
                return AspectRation.aspect16_9;
            }
            else if (aprationOfParent == 200 || (aprationOfParent <= 220 && aprationOfParent >= 190))
            {
                return AspectRation.aspect18_9;
            }
            else if (aprationOfParent == 133 || (aprationOfParent <= 140 && aprationOfParent >= 130))
            {
                return AspectRation.aspect4_3;
            }
            else
            {
                // Unmatched ratios, e.g. 150 or 240, count as 16:9.
                return AspectRation.aspect16_9;
            }
        }

    }
}
