// Stand-in for the Unity engine, not Unity itself: time, touches, keys and a fixed screen.
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float smoothDeltaTime => deltaTime;
        public static float time => frameCount * deltaTime;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { A, D, W, Space }

    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        /// <summary>In pixels of the screen.</summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
    }

    public static class Input
    {
        private static KeyCode[] held = { }, before = { }, next = { };
        private static Touch[] nextTouches = { };

        public static Touch[] touches { get; private set; } = { };

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        /// <summary>For the host (Unity has no such call): what is pressed during the next frame.</summary>
        public static void Set(Touch[] touches, params KeyCode[] keys)
        {
            nextTouches = touches;
            next = keys;
        }

        internal static void Advance()
        {
            before = held;
            held = next;
            touches = nextTouches;
            next = new KeyCode[0];
            nextTouches = new Touch[0];
        }
    }
}
