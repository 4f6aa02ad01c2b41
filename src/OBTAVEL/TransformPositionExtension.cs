/*
 * Lets a Transform change chosen world coordinates and keep the rest.
 */
using UnityEngine;

namespace OBTAVEL
{
    public static class TransformPositionExtension
    {
        /// Sets only the given world coordinates.
        public static void SetPosition(this Transform t, float? x = null, float? y = null, float? z = null)
        {
            Vector3 p = t.position;
            // SetPosition(y: 2) on (1,5,3) gives (1,2,3).
            t.position = new Vector3(x ?? p.x, y ?? p.y, z ?? p.z);
        }
    }
}
