// Stand-in for Unity's engine: Time (simulated frames, never the wall clock), Screen and Input.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        public static float time { get { return (float)World.time; } }
        public static float deltaTime { get { return World.deltaTime; } }
        public static float unscaledDeltaTime { get { return World.unscaledDeltaTime; } }
        public static float unscaledTime { get { return (float)World.unscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)World.unscaledTime; } }
        public static int frameCount { get { return World.frameCount; } }
        public static float timeScale
        {
            get { return World.timeScale; }
            set { World.timeScale = value < 0 ? 0 : value; }
        }
    }

    public sealed class Screen
    {
        internal static int w = 640, h = 1136;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the device's actual screen
        /// density.
        /// </summary>
        public static float dpi { get { return 326; } }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        // True in the one frame after the host pressed the key.
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }
}
