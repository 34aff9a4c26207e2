// Stand-in of the Unity engine's physics (not a physics engine): bodies fall and move by their
// velocity, rest on static colliders, and colliders meet as world-space boxes, sending Unity's
// trigger and collision messages; rays and box casts hit the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Step reads only velocity, useGravity and isKinematic, so mass, drag, angular values and
        /// constraints change no motion here, unlike Unity, which applies them all.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
        internal bool Active => enabled && !destroyed && gameObject.Live;
        /// <summary>The world box of the rotated, scaled shape.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 c = t.TransformPoint(LocalCenter);
                Vector3 h = Vector3.Scale(t.lossyScale, LocalSize) * 0.5f;
                // A sphere is the same whichever way it turns: its box does not grow with the rotation.
                Quaternion r = this is SphereCollider ? Quaternion.identity : t.rotation;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, e * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The box scales each axis of the diameter by that axis of lossyScale, so an unevenly
        /// scaled sphere gets a stretched box, while Unity scales a sphere's radius by the largest
        /// scale component.
        /// </summary>
        internal override Vector3 LocalSize => Vector3.one * (radius * 2);
    }

    public struct ContactPoint
    {
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> ActiveColliders() =>
            Engine.LiveObjects().SelectMany(go => go.GetComponents<Collider>()).Where(c => c.Active).ToList();

        /// <summary>One step: motion, resting on static colliders, then trigger and collision messages.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> colliders = ActiveColliders();
            var statics = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody body in Engine.LiveObjects().SelectMany(go => go.GetComponents<Rigidbody>()).ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                float before = own.Count > 0 ? own.Min(c => c.bounds.min.y) : 0;
                body.transform.position += body.velocity * dt;
                if (own.Count == 0) continue;
                Bounds box = Union(own);
                foreach (Collider s in statics)
                {
                    Bounds g = s.bounds;
                    bool above = box.max.x > g.min.x && box.min.x < g.max.x && box.max.z > g.min.z && box.min.z < g.max.z;
                    // A body is stopped only when it comes down onto the top of a static collider.
                    // Side hits and bodies meeting each other pass through here, where Unity's
                    // physics keeps solid colliders from passing into each other.
                    if (above && box.min.y < g.max.y && before >= g.max.y - 0.05f)
                    {
                        body.transform.position += new Vector3(0, g.max.y - box.min.y, 0);
                        if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                        box = Union(own);
                    }
                }
            }
            Contacts(colliders);
        }

        static Bounds Union(List<Collider> cs)
        {
            Bounds b = cs[0].bounds;
            foreach (Collider c in cs) { b.Encapsulate(c.bounds.min); b.Encapsulate(c.bounds.max); }
            return b;
        }

        static void Contacts(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) enter.Add((a, b));
                }
            var exit = touching.Where(p => !now.Contains(p)).ToList();
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in enter)
            {
                if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
                else { Tell(a, "OnCollisionEnter", Hit(a, b)); Tell(b, "OnCollisionEnter", Hit(b, a)); }
            }
            foreach (var (a, b) in exit)
            {
                // No OnCollisionExit and no Stay messages are sent here, while Unity sends
                // OnCollisionExit, OnTriggerStay and OnCollisionStay.
                if (a.destroyed || b.destroyed || !(a.isTrigger || b.isTrigger)) continue;
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
        }

        static Collision Hit(Collider self, Collider other) => new Collision
        {
            collider = other,
            contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } }
        };

        /// <summary>Sends to the collider's object and, when another, to its Rigidbody's object.</summary>
        static void Tell(Collider self, string message, object arg)
        {
            if (self.destroyed || !self.gameObject.Live) return;
            Engine.Send(self.gameObject, message, new[] { arg });
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, new[] { arg });
        }

        // ---- queries ----
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            BoxCast(origin, Vector3.zero, direction, out hitInfo, Quaternion.identity, maxDistance);

        /// <summary>
        /// The orientation argument is ignored: the cast grows each axis-aligned box by
        /// halfExtents, where Unity sweeps a box turned by orientation.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in ActiveColliders())
            {
                Bounds b = c.bounds;
                b.extents += new Vector3(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z));
                float? d = Enter(b, center, dir);
                if (d.HasValue && d.Value <= maxDistance && d.Value < best)
                {
                    best = d.Value;
                    hitInfo = new RaycastHit { collider = c, distance = d.Value };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Distance along the ray at which it enters the box, or null when it misses or starts inside, as Unity's rays do.</summary>
        static float? Enter(Bounds b, Vector3 o, Vector3 d)
        {
            // A ray along a face counts as inside the box: a resting body's height carries rounding noise.
            b.extents += Vector3.one * 1e-4f;
            if (b.Contains(o)) return null;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) return null;
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }

        internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

    }
}
