// Stand-in for Simple Waypoint System's BezierPathManager (SWS): its children are the curve's anchor points; CalculatePath samples the curve between each two of them in ten pieces, so anchor i is path point i * 10.
using UnityEngine;

namespace SWS
{
    public class BezierPathManager : PathManager
    {
        const int Detail = 10;

        Vector3[] pathPoints;

        /// <summary>
        /// Samples the curve through the anchors where they stand now (world space): a cubic Bezier per segment, whose
        /// handles lie along the line from the previous anchor to the next one, as SWS's automatic handles do.
        /// </summary>
        public void CalculatePath()
        {
            Vector3[] anchors = base.GetPathPoints();
            int segments = Mathf.Max(anchors.Length - 1, 0);
            pathPoints = new Vector3[segments * Detail + 1];
            if (anchors.Length == 0)
            {
                pathPoints = new Vector3[0];
                return;
            }
            pathPoints[0] = anchors[0];
            for (int s = 0; s < segments; s++)
            {
                Vector3 a = anchors[s], b = anchors[s + 1];
                Vector3 before = s > 0 ? anchors[s - 1] : a, after = s + 2 < anchors.Length ? anchors[s + 2] : b;
                Vector3 handleA = a + (b - before) / 6f, handleB = b - (after - a) / 6f;
                for (int k = 1; k <= Detail; k++)
                {
                    float t = k / (float)Detail, u = 1f - t;
                    pathPoints[s * Detail + k] = u * u * u * a + 3f * u * u * t * handleA + 3f * u * t * t * handleB + t * t * t * b;
                }
            }
        }

        /// <summary>The sampled points; a path never calculated is calculated first, as the editor would have saved it.</summary>
        internal override Vector3[] GetPathPoints()
        {
            if (pathPoints == null) CalculatePath();
            return pathPoints;
        }
    }
}
