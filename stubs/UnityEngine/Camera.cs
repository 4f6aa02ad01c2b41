// Stand-in for UnityEngine.Camera and Screen: an orthographic camera looking along +z, a host-set screen size.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                {
                    if (go != null && go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        // Screen pixels (origin bottom-left) to world; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * halfW,
                c.y + (p.y / Screen.height * 2f - 1f) * halfH, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            return new Vector3(((w.x - c.x) / halfW + 1f) * 0.5f * Screen.width,
                ((w.y - c.y) / halfH + 1f) * 0.5f * Screen.height, w.z - c.z);
        }

        // OnPostRender goes to the enabled behaviours on each enabled camera's object.
        internal static void PostRenderAll()
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                var cam = go.GetComponent<Camera>();
                if (cam != null && cam.enabled)
                {
                    Engine.SendToEnabled(go, "OnPostRender");
                }
            }
        }
    }
}
