// Stand-in for UnityEngine.GUILayout and GUILayoutOption (immediate-mode GUI in OnGUI): nothing is drawn; a button answers whether the player clicked it, a click that the start or a test feeds (Host.Press).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string type;
        internal readonly float value;

        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    public static class GUILayout
    {
        static string pressed;
        static int pressedFrame = -1;

        static GUILayout()
        {
            Host.StaticResets += () => pressedFrame = -1;
        }

        /// <summary>A click on the button with this text, seen by the next frame's OnGUI.</summary>
        internal static void Press(string text)
        {
            pressed = text;
            pressedFrame = Time.frameCount + 1;
        }

        /// <summary>True once for the clicked button, in the frame of the click.</summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (pressedFrame != Time.frameCount || pressed != text) return false;
            pressedFrame = -1;
            return true;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
    }
}
