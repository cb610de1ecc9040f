// Stand-in for Unity UI Extensions' VRInputModule (UnityEngine.UI.Extensions): the input module a VR cursor drives; it keeps the cursor's position and records the objects the cursor entered, left and submitted on, oldest first.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        /// <summary>Where the cursor is, in world space.</summary>
        public static Vector3 cursorPosition;

        /// <summary>What the cursor did, as "Enter", "Exit" or "Submit" with the object it did it on.</summary>
        public static readonly List<KeyValuePair<string, GameObject>> pointerEvents = new List<KeyValuePair<string, GameObject>>();

        static VRInputModule()
        {
            Host.StaticResets += () => { cursorPosition = Vector3.zero; pointerEvents.Clear(); };
        }

        public static void PointerSubmit(GameObject obj)
        {
            pointerEvents.Add(new KeyValuePair<string, GameObject>("Submit", obj));
        }

        public static void PointerEnter(GameObject obj)
        {
            pointerEvents.Add(new KeyValuePair<string, GameObject>("Enter", obj));
        }

        public static void PointerExit(GameObject obj)
        {
            pointerEvents.Add(new KeyValuePair<string, GameObject>("Exit", obj));
        }
    }
}
