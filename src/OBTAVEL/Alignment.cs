using UnityEngine;

namespace OBTAVEL
{
    /// Puts the object's x at the main camera's left edge, centre or right edge, plus xOffset.
    public class Alignment : MonoBehaviour
    {
        public enum hAlignment
        {
            LEFT,
            CENTER,
            RIGHT,
        }

        public hAlignment hAlign;
        public float xOffset;

        void Start()
        {
            SetAlignment();
        }

        public void SetAlignment()
        {
            Camera cam = Camera.main;
            float halfWidth = cam.orthographicSize * cam.aspect;
            float x = cam.transform.position.x + xOffset;
            if (hAlign == hAlignment.LEFT)
                x -= halfWidth;
            else if (hAlign == hAlignment.RIGHT)
                x += halfWidth;
            transform.SetPosition(x: x);
        }
    }
}
