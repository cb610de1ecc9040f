// Stand-in for Simple Waypoint System's PathManager (SWS): a path whose waypoints are its children, in order, as SWS builds them.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        /// <summary>The world positions of the waypoints now, as a mover reads them when it starts.</summary>
        internal virtual Vector3[] GetPathPoints()
        {
            var points = new Vector3[transform.childCount];
            for (int i = 0; i < points.Length; i++) points[i] = transform.GetChild(i).position;
            return points;
        }
    }
}
