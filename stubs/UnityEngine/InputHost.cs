// The host's input API (part of Host): screen size, the pointer in screen pixels or aimed at world points
// through Camera.main, and keys. Calls take effect at the start of the next Step.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Screen pixels, origin bottom-left. Button 0 is the finger (mouse, touch, OnMouse*, EventSystem); 1 is the right button.
        public static void PointerDown(Vector2 screen, int button = 0) => Input.Press(screen, button);
        public static void PointerMove(Vector2 screen) => Input.Move(screen);
        public static void PointerUp(int button = 0) => Input.Lift(button);
        public static void KeyDown(KeyCode key) => Input.Key(key);

        // World helpers: each runs one Step.
        public static void Press(Vector3 world)
        {
            PointerDown(ToScreen(world));
            Step();
        }

        public static void MoveTo(Vector3 world)
        {
            PointerMove(ToScreen(world));
            Step();
        }

        public static void Release()
        {
            PointerUp();
            Step();
        }

        public static void Tap(Vector3 world)
        {
            Press(world);
            Release();
        }

        public static void Drag(Vector3 from, Vector3 to, int steps = 10)
        {
            Press(from);
            for (int i = 1; i <= steps; i++)
            {
                MoveTo(from + (to - from) * ((float)i / steps));
            }
            Release();
        }

        static Vector2 ToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                throw new InvalidOperationException("No Camera.main (an enabled camera tagged MainCamera) to aim the pointer.");
            }
            return cam.WorldToScreenPoint(world);
        }

        static partial void ResetInput()
        {
            Input.Reset();
            Physics2D.Reset();
            GL.Reset();
            EventSystem.Reset();
            SetScreen(1920, 1080);
        }
    }
}
