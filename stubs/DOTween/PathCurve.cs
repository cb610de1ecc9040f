// Stand-in for DOTween's path plugin: a path through points (a Catmull-Rom curve sampled in short straight pieces), walked by distance; DOPath and SWS's splineMove use it.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class PathCurve
    {
        const int Subdivisions = 10;

        readonly Vector3[] samples;
        readonly float[] distances;
        readonly int[] sampleOfPoint;

        /// <summary>A curve through every point in order, its ends continuing the first and last segments.</summary>
        internal PathCurve(Vector3[] points)
        {
            int count = points.Length;
            int segments = Mathf.Max(count - 1, 0);
            samples = new Vector3[segments * Subdivisions + 1];
            sampleOfPoint = new int[count];
            for (int i = 0; i < count; i++) sampleOfPoint[i] = i * Subdivisions;
            samples[0] = count > 0 ? points[0] : Vector3.zero;
            for (int s = 0; s < segments; s++)
            {
                Vector3 p1 = points[s], p2 = points[s + 1];
                Vector3 p0 = s > 0 ? points[s - 1] : p1 * 2f - p2;
                Vector3 p3 = s + 2 < count ? points[s + 2] : p2 * 2f - p1;
                for (int k = 1; k <= Subdivisions; k++)
                    samples[s * Subdivisions + k] = CatmullRom(p0, p1, p2, p3, k / (float)Subdivisions);
            }
            distances = new float[samples.Length];
            for (int i = 1; i < samples.Length; i++) distances[i] = distances[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        internal float Length { get { return distances[distances.Length - 1]; } }

        /// <summary>How far along the curve the point of that index lies.</summary>
        internal float DistanceOf(int pointIndex) { return distances[sampleOfPoint[pointIndex]]; }

        /// <summary>The place on the curve at that distance from its start (clamped to its ends).</summary>
        internal Vector3 PointAt(float distance)
        {
            if (distance <= 0f) return samples[0];
            for (int i = 1; i < samples.Length; i++)
            {
                if (distances[i] < distance) continue;
                float piece = distances[i] - distances[i - 1];
                return piece <= 0f ? samples[i] : Vector3.Lerp(samples[i - 1], samples[i], (distance - distances[i - 1]) / piece);
            }
            return samples[samples.Length - 1];
        }
    }
}
