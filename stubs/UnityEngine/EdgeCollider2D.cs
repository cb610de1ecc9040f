// Stand-in for UnityEngine.EdgeCollider2D: a line through its points (local space); it touches a circle, a box or another edge that its line crosses.
namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        Vector2[] pointsField = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        /// <summary>The line's points; set, the array is copied, as Unity does.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])pointsField.Clone(); }
            set { pointsField = (Vector2[])value.Clone(); }
        }

        Vector2[] WorldPoints()
        {
            var world = new Vector2[pointsField.Length];
            for (int i = 0; i < world.Length; i++) world[i] = transform.TransformPoint(offset + pointsField[i]);
            return world;
        }

        internal override (Vector2, Vector2) Extent()
        {
            Vector2[] w = WorldPoints();
            Vector2 min = w[0], max = w[0];
            foreach (Vector2 p in w) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            return (min, max);
        }

        /// <summary>A point within a hundredth of a unit of the line.</summary>
        internal override bool Contains(Vector2 p)
        {
            Vector2[] w = WorldPoints();
            for (int i = 1; i < w.Length; i++)
                if ((Closest(w[i - 1], w[i], p) - p).magnitude <= 0.01f) return true;
            return false;
        }

        /// <summary>Whether a piece of the line crosses or lies in the other collider.</summary>
        internal bool Touches(Collider2D other)
        {
            Vector2[] w = WorldPoints();
            for (int i = 1; i < w.Length; i++)
            {
                Vector2 a = w[i - 1], b = w[i];
                if (other is CircleCollider2D circle)
                {
                    if ((Closest(a, b, circle.Center) - circle.Center).magnitude <= circle.WorldRadius) return true;
                }
                else if (other is BoxCollider2D box)
                {
                    if (box.Contains(a) || box.Contains(b)) return true;
                    Vector2[] c = box.Corners();
                    for (int k = 0; k < 4; k++) if (Cross(a, b, c[k], c[(k + 1) % 4])) return true;
                }
                else if (other is EdgeCollider2D edge)
                {
                    Vector2[] e = edge.WorldPoints();
                    for (int k = 1; k < e.Length; k++) if (Cross(a, b, e[k - 1], e[k])) return true;
                }
            }
            return false;
        }

        static Vector2 Closest(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude == 0f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }

        static float Side(Vector2 a, Vector2 b, Vector2 p) { return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x); }

        /// <summary>Whether segments ab and cd cross or touch.</summary>
        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
            return d1 * d2 <= 0f && d3 * d4 <= 0f;
        }
    }
}
