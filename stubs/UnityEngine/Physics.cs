// Stand-in for Unity's 3D physics triggers: box and sphere colliders (axis-aligned, rotation not followed) that overlap, one of them a trigger, send OnTriggerEnter/Stay/Exit to the scripts on both objects each fixed step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public abstract Bounds bounds { get; }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics() { Host.StaticResets += touching.Clear; }

        static bool Live(Collider c) { return !c.destroyed && c.enabledField && c.gameObject != null && c.gameObject.activeInHierarchy; }

        static bool Overlaps(Collider a, Collider b)
        {
            if (!a.bounds.Intersects(b.bounds)) return false;
            if (a is SphereCollider sa && b is SphereCollider sb) return (sa.WorldCenter - sb.WorldCenter).magnitude <= sa.WorldRadius + sb.WorldRadius;
            if (a is SphereCollider s1) return (b.bounds.ClosestPoint(s1.WorldCenter) - s1.WorldCenter).magnitude <= s1.WorldRadius;
            if (b is SphereCollider s2) return (a.bounds.ClosestPoint(s2.WorldCenter) - s2.WorldCenter).magnitude <= s2.WorldRadius;
            return true;
        }

        /// <summary>One physics step: trigger enter, stay and exit messages for every pair with a trigger in it.</summary>
        internal static void Step()
        {
            var live = Host.objects.SelectMany(o => o.components).OfType<Collider>().Where(Live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unlike Unity, which sends trigger messages only when one of the two objects
                    // has a Rigidbody, any two live colliders with a trigger among them are paired
                    // here.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (Overlaps(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit");
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider, Collider) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.destroyed) return;
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Host.Call(mb, message, other);
        }
    }
}
