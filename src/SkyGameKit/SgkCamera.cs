using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The main camera's view in world units: its corners, read from Camera.main at each use (the
    /// scene holds a camera tagged "MainCamera").
    /// </summary>
    public static class SgkCamera
    {
        public static Vector2 bottomLeft
        {
            get { return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)); }
        }

        public static Vector2 topRight
        {
            get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)); }
        }

        /// <summary>
        /// True when the point is in the view, edges included; z is not looked at.
        /// </summary>
        public static bool Inside(Vector3 position)
        {
            Vector2 min = bottomLeft;
            Vector2 max = topRight;
            return position.x >= min.x && position.x <= max.x && position.y >= min.y && position.y <= max.y;
        }

        public static bool Outside(Vector3 position)
        {
            return !Inside(position);
        }
    }
}
