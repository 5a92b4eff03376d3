// Stand-in for UnityEngine's Input, Touch and KeyCode: reports what the host injects.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reports the taps, keys and text the host queued, moving each into the next frame.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public int tapCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    /// <summary>
    /// A tap (EngineHost.TapWorld) lasts two frames: touch Began with the button going down, then
    /// touch Ended with the button going up; raycasts hit the tapped object in both.
    /// </summary>
    public static class Input
    {
        internal static GameObject tapTarget;
        static GameObject nextTap;
        static int tapFrame;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static string nextString = "";

        public static string inputString { get; private set; } = "";
        /// <summary>
        /// Fixed at the screen centre, unlike Unity, which tracks the pointer.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static int touchCount => tapTarget == null ? 0 : 1;
        public static Touch GetTouch(int index) => new Touch
        {
            position = mousePosition,
            phase = tapFrame == 0 ? TouchPhase.Began : TouchPhase.Ended,
            tapCount = 1,
        };
        public static bool GetMouseButtonDown(int button) => button == 0 && tapTarget != null && tapFrame == 0;
        public static bool GetMouseButtonUp(int button) => button == 0 && tapTarget != null && tapFrame == 1;
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Always false here, unlike Unity, where it is true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);

        internal static void Tap(GameObject target) => nextTap = target;
        internal static void Key(KeyCode key) => nextKeys.Add(key);
        internal static void Type(string text) => nextString += text;

        /// <summary>Moves what the host injected into the frame that starts now.</summary>
        internal static void NextFrame()
        {
            if (tapTarget != null && tapFrame == 0) tapFrame = 1;
            else { tapTarget = nextTap; nextTap = null; tapFrame = 0; }
            keysDown.Clear();
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
            inputString = nextString;
            nextString = "";
        }

        internal static void Reset()
        {
            tapTarget = nextTap = null;
            keysDown.Clear();
            nextKeys.Clear();
            inputString = nextString = "";
        }
    }
}
