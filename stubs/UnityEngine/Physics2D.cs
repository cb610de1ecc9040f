// Stand-in for Unity's 2D physics: box and circle colliders that overlap, one of them a trigger, send
// OnTriggerEnter2D/Stay2D/Exit2D to the scripts on both objects each fixed step; Physics2D queries over the same shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f, mass = 1f, drag, angularDrag;
        public bool isKinematic, simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
        /// <summary>
        /// The body jumps at once, while Unity's MovePosition and MoveRotation move it during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
        /// <summary>
        /// The whole force becomes velocity at once, as Unity's ForceMode2D.Impulse would give.
        /// Unity's default, ForceMode2D.Force, adds only force / mass times the fixed time step
        /// each step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public Bounds bounds { get { var (min, max) = Extent(); return new Bounds(new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0f)); } }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal abstract (Vector2 min, Vector2 max) Extent();
        internal abstract bool Contains(Vector2 p);
        public bool OverlapPoint(Vector2 p) { return Contains(p); }
        public bool IsTouching(Collider2D other) { return Physics2D.Overlaps(this, other); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal Vector2[] Corners()
        {
            Vector2 h = size / 2f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(c => (Vector2)transform.TransformPoint(offset + c)).ToArray();
        }
        internal override (Vector2, Vector2) Extent() { var c = Corners(); return (new Vector2(c.Min(p => p.x), c.Min(p => p.y)), new Vector2(c.Max(p => p.x), c.Max(p => p.y))); }
        /// <summary>
        /// edgeRadius plays no part here or in Corners, unlike Unity, where it rounds the box's
        /// edges and grows it by that radius on each side.
        /// </summary>
        internal override bool Contains(Vector2 p) { Vector2 l = (Vector2)transform.InverseTransformPoint(p) - offset; return Mathf.Abs(l.x) <= size.x / 2f && Mathf.Abs(l.y) <= size.y / 2f; }
        internal Vector2 Closest(Vector2 p)
        {
            Vector2 l = (Vector2)transform.InverseTransformPoint(p) - offset;
            l = new Vector2(Mathf.Clamp(l.x, -size.x / 2f, size.x / 2f), Mathf.Clamp(l.y, -size.y / 2f, size.y / 2f));
            return transform.TransformPoint(offset + l);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override (Vector2, Vector2) Extent() { Vector2 c = Center, r = Vector2.one * WorldRadius; return (c - r, c + r); }
        internal override bool Contains(Vector2 p) { return (p - Center).sqrMagnitude <= WorldRadius * WorldRadius; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        internal static void Reset() { touching.Clear(); }

        static bool Live(Collider2D c) { return !c.destroyed && c.enabledField && c.gameObject.activeInHierarchy; }

        internal static IEnumerable<Collider2D> Live() { return Host.colliders.Where(Live); }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            var (amin, amax) = a.Extent(); var (bmin, bmax) = b.Extent();
            if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y) return false;
            if (a is EdgeCollider2D ea) return ea.Touches(b);
            if (b is EdgeCollider2D eb) return eb.Touches(a);
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.Center - cb.Center).magnitude <= ca.WorldRadius + cb.WorldRadius;
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return CircleBox(c1, b1);
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2) return CircleBox(c2, b2);
            if (a is BoxCollider2D ba && b is BoxCollider2D bb) return BoxBox(ba.Corners(), bb.Corners());
            return true;
        }

        static bool CircleBox(CircleCollider2D c, BoxCollider2D b)
        {
            Vector2 center = c.Center;
            return b.Contains(center) || (b.Closest(center) - center).magnitude <= c.WorldRadius;
        }

        static bool BoxBox(Vector2[] a, Vector2[] b)
        {
            foreach (var poly in new[] { a, b })
                for (int i = 0; i < 4; i++)
                {
                    Vector2 edge = poly[(i + 1) % 4] - poly[i], axis = new Vector2(-edge.y, edge.x);
                    float amin = a.Min(p => Vector2.Dot(p, axis)), amax = a.Max(p => Vector2.Dot(p, axis));
                    float bmin = b.Min(p => Vector2.Dot(p, axis)), bmax = b.Max(p => Vector2.Dot(p, axis));
                    if (amax < bmin || bmax < amin) return false;
                }
            return true;
        }

        /// <summary>One physics step: trigger enter, stay and exit messages for every pair with a trigger in it.</summary>
        internal static void Step()
        {
            var live = Live().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Any live pair with a trigger in it is tested here, while Unity sends 2D
                    // trigger messages only when at least one of the two colliders has a
                    // Rigidbody2D attached.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (Overlaps(a, b)) now.Add(key);
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now)
            {
                if (!Live(pair.Item1) || !Live(pair.Item2)) continue;
                Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed) Host.Call(mb, message, other);
        }

        #region Queries
        static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>
        /// These point and circle queries take every layer when no mask is given, unlike Unity,
        /// whose overlap queries default to the same -5 mask as Raycast and so skip the Ignore
        /// Raycast layer.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1) { return Live().Where(c => InMask(c, layerMask) && c.Contains(point)).ToArray(); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) { return OverlapCircleAll(point, radius, layerMask).FirstOrDefault(); }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            var probe = new GameObject("probe", false);
            probe.transform.localPosition = point;
            var circle = new CircleCollider2D { radius = radius, gameObjectField = probe };
            return Live().Where(c => InMask(c, layerMask) && Overlaps(circle, c)).ToArray();
        }

        /// <summary>As in Unity, a ray left without a mask skips the "Ignore Raycast" layer (2): DefaultRaycastLayers is -5.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -5)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>Marches along the ray in small steps and reports the colliders it enters, nearest first, with the point on their surface and its normal.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -5)
        {
            Vector2 dir = direction.normalized;
            // A ray with no distance stops after 100 units, where Unity's is unbounded. Because it
            // is sampled every 0.02 units, a collider thinner than the step can be missed, which
            // Unity's exact cast would not miss.
            float max = float.IsInfinity(distance) ? 100f : distance, step = 0.02f;
            var hits = new List<RaycastHit2D>();
            var seen = new HashSet<Collider2D>();
            var candidates = Live().Where(c => InMask(c, layerMask)).ToList();
            for (float d = 0f; d <= max; d += step)
            {
                Vector2 p = origin + dir * d;
                foreach (var c in candidates)
                    if (!seen.Contains(c) && c.Contains(p)) { seen.Add(c); hits.Add(Hit(c, origin, dir, d, step)); }
            }
            return hits.ToArray();
        }

        /// <summary>Where the ray enters c (found between the last step outside and the first inside) and the surface's normal there; a ray starting inside hits at its origin, facing back.</summary>
        static RaycastHit2D Hit(Collider2D c, Vector2 origin, Vector2 dir, float d, float step)
        {
            if (d <= 0f) return new RaycastHit2D { collider = c, point = origin, distance = 0f, normal = -dir };
            float outside = d - step, inside = d;
            for (int i = 0; i < 20; i++)
            {
                float mid = (outside + inside) / 2f;
                if (c.Contains(origin + dir * mid)) inside = mid; else outside = mid;
            }
            Vector2 point = origin + dir * inside;
            Vector2 normal = -dir;
            if (c is BoxCollider2D box)
            {
                Vector2 l = (Vector2)box.transform.InverseTransformPoint(point) - box.offset;
                Vector2 face = Mathf.Abs(l.x) / box.size.x >= Mathf.Abs(l.y) / box.size.y ? new Vector2(Mathf.Sign(l.x), 0f) : new Vector2(0f, Mathf.Sign(l.y));
                normal = ((Vector2)(box.transform.rotation * face)).normalized;
            }
            else if (c is CircleCollider2D circle)
            {
                normal = (point - circle.Center).normalized;
            }
            return new RaycastHit2D { collider = c, point = point, distance = inside, normal = normal };
        }
        #endregion
    }
}
