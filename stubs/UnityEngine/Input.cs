// Stand-in for the Unity engine: Input (mouse and keys, set by the host) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static bool pressed, down, up;
        static readonly HashSet<KeyCode> keyUps = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host side: the pointer in pixels of the 720x1280 screen, (0,0) bottom left. Press and release edges show during the next frame.</summary>
        public static void SetMouse(Vector3 pixelPosition, bool isPressed)
        {
            mousePosition = pixelPosition;
            if (isPressed && !pressed) down = true;
            if (!isPressed && pressed) up = true;
            pressed = isPressed;
        }

        /// <summary>Host side: GetKeyUp(key) answers true during the next frame only.</summary>
        public static void ReleaseKey(KeyCode key) => keyUps.Add(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => keyUps.Contains(key);

        internal static void EndFrame()
        {
            down = up = false;
            keyUps.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            pressed = false;
            mousePosition = Vector3.zero;
        }
    }
}
