// Stand-in for the game engine (Unity): 2D physics, plain: axis-aligned collider boxes, trigger contacts,
// ray casts, and rigid bodies that move by their velocity (with gravity) each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        internal virtual Vector2 LocalSize => Vector2.one;

        // World box: the collider's size scaled by the object's scale, centred on its offset point.
        public virtual Bounds bounds
        {
            // The box here ignores the object's rotation, unlike Unity, whose bounds enclose the
            // rotated shape.
            get
            {
                var t = transform;
                var s = t.lossyScale;
                var size = LocalSize;
                return new Bounds(t.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    // Bounds: the union of the box colliders on its object and below (the shapes it merges); a unit box without any.
    public class CompositeCollider2D : Collider2D
    {
        public override Bounds bounds
        {
            get
            {
                var boxes = GetComponentsInChildren<BoxCollider2D>(true);
                if (boxes.Length == 0) return base.bounds;
                Vector3 min = boxes[0].bounds.min, max = boxes[0].bounds.max;
                foreach (var b in boxes.Skip(1))
                {
                    min = new Vector3(Math.Min(min.x, b.bounds.min.x), Math.Min(min.y, b.bounds.min.y), 0f);
                    max = new Vector3(Math.Max(max.x, b.bounds.max.x), Math.Max(max.y, b.bounds.max.y), 0f);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector2 _force;

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else _force += force;
        }

        /// <summary>
        /// There is no collision response here, so a body passes through non-trigger colliders,
        /// unlike Unity, which stops bodies at their contacts.
        /// </summary>
        internal void Simulate(float dt)
        {
            velocity += (_force / mass + Physics2D.gravity * gravityScale) * dt;
            _force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Active() => World.Live.OfType<Collider2D>().Where(c => c._onEnabled).ToArray();

        // Nearest enabled collider box on the layers of the mask along the ray (a ray starting inside a box hits it at 0).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            var dir = ((Vector3)direction).normalized;
            if (dir.sqrMagnitude == 0f) return best;
            float bestT = float.PositiveInfinity;
            foreach (var c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                float tMin = 0f, tMax = distance;
                Vector2 n = Vector2.zero;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(d) < 1e-9f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    var an = axis == 0 ? new Vector2(d > 0 ? -1 : 1, 0) : new Vector2(0, d > 0 ? -1 : 1);
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; n = an; }
                    if (t2 < tMax) tMax = t2;
                    hit = tMin <= tMax;
                }
                if (!hit || tMin >= bestT) continue;
                bestT = tMin;
                best = new RaycastHit2D { collider = c, distance = tMin, point = origin + (Vector2)(dir * tMin), normal = n };
            }
            return best;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        // One fixed step: bodies move, then trigger enter/stay/exit go to both objects (disabled behaviours too).
        internal static void Simulate(float dt)
        {
            foreach (var go in World.Objects.ToArray())
                if (go.activeInHierarchy && !go._pending)
                    foreach (var rb in go.GetComponents<Rigidbody2D>()) rb.Simulate(dt);
            var cols = Active().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Trigger messages here need no Rigidbody2D, and solid colliders that overlap
                    // send no collision messages, unlike Unity, which needs a Rigidbody2D on one
                    // of the pair and sends OnCollisionEnter2D and the related messages for solid
                    // contacts.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            foreach (var k in now) Contact(k, s_contacts.Contains(k) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var k in s_contacts.Where(k => !now.Contains(k)).ToList()) Contact(k, "OnTriggerExit2D");
            s_contacts.Clear();
            s_contacts.UnionWith(now);
        }

        static void Contact((Collider2D a, Collider2D b) k, string message)
        {
            Tell(k.a, k.b, message);
            Tell(k.b, k.a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!Object.Alive(self)) return;
            foreach (var c in self.gameObject._components.ToArray())
                if (c is Behaviour b && b._awoken && !b._destroyed) Messages.Send(b, message, other);
        }

        internal static void Reset() { s_contacts.Clear(); gravity = new Vector2(0f, -9.81f); }
    }
}
