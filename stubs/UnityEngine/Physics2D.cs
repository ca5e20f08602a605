// Stand-in for the Unity engine's 2D physics, plain: bodies move by velocity under gravity, colliders are boxes or
// circles in world space (a polygon or capsule by its box), entering contacts send OnTriggerEnter2D / OnCollisionEnter2D,
// and line, ray, circle casts and overlaps test the same shapes. No rotation dynamics, no joints (joints keep their data).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        /// <summary>
        /// Simulate never reads drag or angularDrag, so bodies keep their speed, unlike Unity,
        /// which slows them by these values.
        /// </summary>
        public float drag, angularDrag;
        public bool isKinematic;
        public bool simulated = true;
        public bool freezeRotation;
        public Vector2 centerOfMass;
        /// <summary>
        /// Static has no state of its own here: setting it makes the body kinematic and the getter
        /// then answers Kinematic, whereas Unity keeps Static as a separate, immovable body type.
        /// </summary>
        public RigidbodyType2D bodyType { get { return isKinematic ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } set { isKinematic = value != RigidbodyType2D.Dynamic; } }
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        // Forces are applied over Unity's default fixed step, as the game's launch powers were tuned with it.
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        // A kinematic body takes no forces.
        public void AddForce(Vector2 force, ForceMode2D mode) { if (!isKinematic) velocity += force / mass * (mode == ForceMode2D.Force ? 0.02f : 1f); }
        /// <summary>
        /// Torque is divided by mass here, where Unity divides by the body's rotational inertia,
        /// and it is applied over a fixed 0.02-second step.
        /// </summary>
        public void AddTorque(float torque) { if (!isKinematic) angularVelocity += torque / mass * 0.02f * Mathf.Rad2Deg; }
        public void MoveRotation(float angle) { rotation = angle; }
        /// <summary>
        /// The position changes at once here, while Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        /// <summary>
        /// Sleep and WakeUp do nothing here, while Unity stops or resumes simulating the body.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        internal virtual bool IsCircle { get { return false; } }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float Radius { get { var s = transform.lossyScale; return LocalSize.x * 0.5f * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        /// <summary>
        /// Overlaps and casts use this world-axis-aligned box around the transformed corners, so a
        /// rotated box counts as larger than it is, unlike Unity, which tests the rotated shape.
        /// </summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            if (IsCircle) { var c = Center; var r = new Vector2(Radius, Radius); min = c - r; max = c + r; return; }
            var h = LocalSize * 0.5f;
            min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
            foreach (var corner in new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y) })
            {
                Vector2 w = transform.TransformPoint(offset + corner);
                min = new Vector2(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y));
                max = new Vector2(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y));
            }
        }
        public Bounds bounds { get { Box(out var min, out var max); return new Bounds((min + max) * 0.5f, max - min); } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; internal override Vector2 LocalSize { get { return size; } } }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2f, radius * 2f); } }
        internal override bool IsCircle { get { return true; } }
    }
    public class PolygonCollider2D : BoxCollider2D { }
    public class CapsuleCollider2D : BoxCollider2D { }
    /// <summary>
    /// An edge collider is a box of size here, one by one by default, not Unity's chain of line
    /// segments.
    /// </summary>
    public class EdgeCollider2D : BoxCollider2D { }
    public class Joint2D : Behaviour { public Rigidbody2D connectedBody; }
    public class HingeJoint2D : Joint2D { public bool useLimits; }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.OnReset += () => { touching.Clear(); ignoredLayers.Clear(); gravity = new Vector2(0, -9.81f); };
        }

        public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
            else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
        }
        public static bool GetIgnoreLayerCollision(int a, int b) { return ignoredLayers.Contains((a, b)); }

        private static List<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToList();
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle) return (a.Center - b.Center).magnitude < a.Radius + b.Radius;
            if (a.IsCircle || b.IsCircle)
            {
                var circle = a.IsCircle ? a : b; var box = a.IsCircle ? b : a;
                box.Box(out var min, out var max);
                var c = circle.Center;
                var nearest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
                return (nearest - c).magnitude < circle.Radius;
            }
            a.Box(out var amin, out var amax); b.Box(out var bmin, out var bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            var all = Colliders();
            var bodies = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated && b.gameObject.activeInHierarchy).ToList();
            foreach (var body in bodies)
            {
                if (body.destroyed || !body.simulated) continue;
                if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
                Vector2 move = body.velocity * dt;
                if (!body.freezeRotation && body.angularVelocity != 0f) body.rotation += body.angularVelocity * dt;
                var own = all.Where(c => c.attachedRigidbody == body).ToList();
                int steps = Mathf.Max(1, Mathf.CeilToInt(move.magnitude / 0.1f));
                for (int s = 0; s < steps && !body.destroyed && body.simulated; s++)
                {
                    Vector3 before = body.transform.position;
                    body.transform.position = before + (Vector3)(move / steps);
                    if (Contacts(body, own, all)) { body.transform.position = before; break; }
                }
            }
            // Parted pairs are only dropped from touching, so a later overlap counts as a new
            // enter, and no OnTriggerExit2D or OnCollisionExit2D is sent, though Unity sends them.
            touching.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live || !Overlap(p.Item1, p.Item2));
        }

        // Sends the enter messages of new contacts; true when a solid contact stops the body.
        private static bool Contacts(Rigidbody2D body, List<Collider2D> own, List<Collider2D> all)
        {
            bool blocked = false;
            foreach (var a in own.ToList())
                foreach (var b in all)
                {
                    if (!a.Live || !b.Live || b.attachedRigidbody == body) continue;
                    if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !body.isKinematic && (b.attachedRigidbody == null || b.attachedRigidbody.isKinematic)) blocked = true;
                    if (!touching.Add(key)) continue;
                    if (trigger)
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        var rel = body.velocity - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector2.zero);
                        Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a, relativeVelocity = rel });
                        Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b, relativeVelocity = -rel });
                    }
                }
            // A blocking contact zeroes the whole velocity and Simulate undoes the last sub-step,
            // so the body stops dead instead of sliding or bouncing as under Unity's contact
            // solver.
            if (blocked) body.velocity = Vector2.zero;
            return blocked;
        }

        // The message goes to the collider's object and, as Unity does, to the object of its rigidbody.
        private static void Send(Collider2D self, string message, object arg)
        {
            if (!self.Live) return;
            Engine.SendToScripts(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && !rb.destroyed) Engine.SendToScripts(rb.gameObject, message, arg);
        }

        // ---------------------------------------------------------------- queries
        private static bool SegmentHit(Collider2D c, Vector2 a, Vector2 b, float grow, out float t, out Vector2 normal)
        {
            t = 0; normal = Vector2.zero;
            Vector2 d = b - a;
            if (c.IsCircle)
            {
                Vector2 f = a - c.Center; float r = c.Radius + grow;
                if (f.magnitude <= r) { t = 0; normal = f.normalized; return true; }
                float qa = Vector2.Dot(d, d), qb = 2 * Vector2.Dot(f, d), qc = Vector2.Dot(f, f) - r * r;
                float disc = qb * qb - 4 * qa * qc;
                if (qa < 1e-12f || disc < 0) return false;
                t = (-qb - Mathf.Sqrt(disc)) / (2 * qa);
                if (t < 0 || t > 1) return false;
                normal = (a + d * t - c.Center).normalized;
                return true;
            }
            c.Box(out var min, out var max);
            min -= new Vector2(grow, grow); max += new Vector2(grow, grow);
            float tmin = 0f, tmax = 1f; int axis = -1;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? a.x : a.y, dir = i == 0 ? d.x : d.y, lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Mathf.Abs(dir) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            if (axis == 0) normal = new Vector2(-Mathf.Sign(d.x), 0); else if (axis == 1) normal = new Vector2(0, -Mathf.Sign(d.y));
            return true;
        }

        private static RaycastHit2D[] Cast(Vector2 a, Vector2 b, float grow, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = (b - a).magnitude;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                if (SegmentHit(c, a, b, grow, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D { collider = c, point = a + (b - a) * t, normal = n, fraction = t, distance = len * t });
            }
            return hits.OrderBy(h => h.fraction).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return Cast(start, end, 0f, layerMask).FirstOrDefault(); }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) { return LinecastAll(start, end, DefaultRaycastLayers); }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask) { return Cast(start, end, 0f, layerMask); }
        /// <summary>
        /// Without a distance a ray reaches 1000 units here, while Unity's default is unlimited.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, 1000f); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, origin + direction.normalized * distance, 0f, layerMask).FirstOrDefault();
        }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) { return CircleCast(origin, radius, direction, 1000f); }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return Cast(origin, origin + direction.normalized * distance, radius, DefaultRaycastLayers).FirstOrDefault();
        }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance) { return CircleCastAll(origin, radius, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, origin + direction.normalized * distance, radius, layerMask);
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            // A box is grown by the radius on each side, so a point near a box corner but farther
            // than the radius still counts, unlike Unity's exact circle test.
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && SegmentHit(c, point, point, radius, out _, out _)).ToArray();
        }
    }
}
