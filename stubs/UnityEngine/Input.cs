// Stand-in for UnityEngine.Input and Touch: the host's pointer and keys, applied at the start of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host queues input, which is applied when the next frame begins. Unlike Unity, TouchPhase
    /// has no Canceled, Touch carries only its phase (no position or fingerId), and the only touch
    /// is the left button.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        // Host calls wait here until the next frame begins.
        internal static readonly List<Action> queue = new List<Action>();
        internal static Vector2 pointer, lastPointer;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => new Vector3(pointer.x, pointer.y, 0f);
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // The left button is the finger: a touch while it is pressed and on its release frame.
        public static int touchCount => held[0] || up[0] ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            TouchPhase phase = down[0] ? TouchPhase.Began : up[0] ? TouchPhase.Ended
                : moved ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { phase = phase };
        }

        internal static bool moved => pointer.x != lastPointer.x || pointer.y != lastPointer.y;

        internal static void Press(Vector2 screen, int button)
        {
            queue.Add(() =>
            {
                pointer = screen;
                if (!held[button])
                {
                    held[button] = true;
                    down[button] = true;
                }
            });
        }

        internal static void Move(Vector2 screen) => queue.Add(() => pointer = screen);

        internal static void Lift(int button)
        {
            queue.Add(() =>
            {
                if (held[button])
                {
                    held[button] = false;
                    up[button] = true;
                }
            });
        }

        internal static void Key(KeyCode key) => queue.Add(() => keys.Add(key));

        internal static void BeginFrame()
        {
            lastPointer = pointer;
            var calls = queue.ToArray();
            queue.Clear();
            foreach (var call in calls)
            {
                call();
            }
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keys.Clear();
        }

        internal static void Reset()
        {
            queue.Clear();
            EndFrame();
            Array.Clear(held);
            pointer = lastPointer = Vector2.zero;
        }
    }
}
