// Stand-in for UnityEngine.Input, Touch and TouchPhase: there is no device here; a tap that the start or a test feeds (Host.Tap) begins one touch in the next frame, and, as on a phone, the mouse follows it (button 0 down at the touch's point).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch tap;
        static int tapFrame = -1;

        static Input()
        {
            Host.StaticResets += () => { tapFrame = -1; mousePosition = Vector3.zero; releaseFrame = -1; };
        }

        /// <summary>A tap at a screen point (pixels, origin at the bottom left), begun in the next frame.</summary>
        internal static void Feed(Vector2 position)
        {
            tap = new Touch { position = position, phase = TouchPhase.Began };
            tapFrame = Time.frameCount + 1;
            mousePosition = position;
        }

        public static Vector3 mousePosition { get; private set; }

        static KeyCode releasedKey;
        static int releaseFrame = -1;

        /// <summary>A key released (Host.KeyUp), seen in the next frame.</summary>
        internal static void FeedKeyUp(KeyCode key)
        {
            releasedKey = key;
            releaseFrame = Time.frameCount + 1;
        }

        public static bool GetKeyUp(KeyCode key) { return key == releasedKey && releaseFrame == Time.frameCount; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && tapFrame == Time.frameCount; }

        public static Touch[] touches { get { return tapFrame == Time.frameCount ? new[] { tap } : new Touch[0]; } }

        public static int touchCount { get { return touches.Length; } }
    }
}
