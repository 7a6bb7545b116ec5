// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, colliders, collision data). Not Unity's code: a plain
// model written from the callers in src/: axis-aligned boxes and circles scaled by the object, no rotation,
// contact friction.
using System;
using System.Collections.Generic;
using static System.MathF;

namespace UnityEngine
{
    /// <summary>
    /// A small 2D physics model for running game code without the engine. Simulate moves dynamic
    /// bodies under gravity, pushes them out of colliders that do not move, and then sends trigger
    /// and collision messages by comparing overlapping pairs with the set kept from the previous
    /// step.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1;
        public float gravityScale { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }
        public bool freezeRotation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        internal float spin; // degrees per second

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once here, whereas in Unity a Force-mode push shows in velocity
            // only after the next physics step.
            float k = (mode == ForceMode2D.Impulse ? 1 : Time.fixedStep) / mass;
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
        }
        /// <summary>
        /// Torque is divided by mass, not by rotational inertia as in Unity, and turned from
        /// radians to degrees per second.
        /// </summary>
        public void AddTorque(float torque) { if (!freezeRotation) spin += torque * Time.fixedStep / mass * 57.29578f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        /// <summary>Scene data: null is Unity's default material (friction 0.4).</summary>
        public PhysicsMaterial2D sharedMaterial { get; set; }
        internal float friction => sharedMaterial?.friction ?? 0.4f;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody2D>(); if (r) return r; }
                return null;
            }
        }
        internal bool Live => this && en && go.activeInHierarchy;
        internal bool Moves { get { var r = attachedRigidbody; return r && r.bodyType == RigidbodyType2D.Dynamic; } }
        internal Physics2D.S Shape()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            float sx = Abs(s.x), sy = Abs(s.y);
            var r = new Physics2D.S { x = p.x + offset.x * s.x, y = p.y + offset.y * s.y };
            if (this is CircleCollider2D c) { r.c = true; r.hx = r.hy = c.radius * Max(sx, sy); }
            else if (this is BoxCollider2D b) { r.hx = b.size.x * sx / 2; r.hy = b.size.y * sy / 2; }
            return r;
        }
    }

    public class PhysicsMaterial2D : Object { public float friction = 0.4f; }

    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = new Vector2(1, 1); }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public struct ContactPoint2D { public Vector2 point, normal; }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        internal struct S { public float x, y, hx, hy; public bool c; }
        const float Eps = 1e-3f;
        static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            var r = OverlapBoxAll(point, size, angle, layerMask);
            return r.Length > 0 ? r[0] : null;
        }
        /// <summary>
        /// The angle argument is ignored, so the box is always axis-aligned, where Unity rotates
        /// it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Query(new S { x = point.x, y = point.y, hx = Abs(size.x) / 2, hy = Abs(size.y) / 2 }, layerMask);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Query(new S { x = point.x, y = point.y, hx = radius, hy = radius, c = true }, layerMask);

        static Collider2D[] Query(S q, int mask)
        {
            var l = new List<Collider2D>();
            foreach (var c in Colliders(mask)) if (Hit(q, c.Shape(), out _, out _) > -Eps) l.Add(c);
            return l.ToArray();
        }
        static List<Collider2D> Colliders(int mask)
        {
            var l = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.en && (mask & 1 << c.go.layer) != 0) l.Add(c);
            return l;
        }

        // All layers but 2 (Ignore Raycast), no distance limit; a ray starting inside a collider hits it at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, ~4);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var h = new RaycastHit2D();
            float m = direction.magnitude;
            if (m == 0) return h;
            float dx = direction.x / m, dy = direction.y / m, best = distance;
            foreach (var c in Colliders(layerMask))
            {
                float t = Ray(c.Shape(), origin.x, origin.y, dx, dy);
                if (t >= 0 && t <= best && (h.collider is null || t < best))
                {
                    best = t; h.collider = c; h.distance = t; h.point = new Vector2(origin.x + dx * t, origin.y + dy * t);
                }
            }
            return h;
        }
        static float Ray(S s, float ox, float oy, float dx, float dy)
        {
            if (s.c)
            {
                float fx = ox - s.x, fy = oy - s.y, b = fx * dx + fy * dy, c = fx * fx + fy * fy - s.hx * s.hx, d = b * b - c;
                return c <= 0 ? 0 : b > 0 || d < 0 ? -1 : -b - Sqrt(d);
            }
            float t0 = 0, t1 = float.PositiveInfinity;
            return Slab(ox, dx, s.x - s.hx, s.x + s.hx, ref t0, ref t1) && Slab(oy, dy, s.y - s.hy, s.y + s.hy, ref t0, ref t1) ? t0 : -1;
        }
        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Max(t0, Min(a, b)); t1 = Min(t1, Max(a, b));
            return t0 <= t1;
        }

        // Overlap depth of b into a (negative: the gap between them), the unit normal from a toward b and a contact point.
        static float Hit(S a, S b, out Vector2 n, out Vector2 p)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            if (a.c && b.c)
            {
                float d = Sqrt(dx * dx + dy * dy);
                n = d > 0 ? new Vector2(dx / d, dy / d) : Vector2.up;
                p = new Vector2(a.x + n.x * a.hx, a.y + n.y * a.hx);
                return a.hx + b.hx - d;
            }
            if (a.c || b.c)
            {
                S box = a.c ? b : a, cir = a.c ? a : b;
                float qx = Math.Clamp(cir.x, box.x - box.hx, box.x + box.hx), qy = Math.Clamp(cir.y, box.y - box.hy, box.y + box.hy);
                float ex = cir.x - qx, ey = cir.y - qy, d = Sqrt(ex * ex + ey * ey), k = a.c ? -d : d;
                if (d > 0) { n = new Vector2(ex / k, ey / k); p = new Vector2(qx, qy); return cir.hx - d; }
            }
            float ox = a.hx + b.hx - Abs(dx), oy = a.hy + b.hy - Abs(dy);
            if (ox < oy)
            {
                n = new Vector2(dx < 0 ? -1 : 1, 0);
                p = new Vector2(a.x + n.x * a.hx, (Max(a.y - a.hy, b.y - b.hy) + Min(a.y + a.hy, b.y + b.hy)) / 2);
                return ox;
            }
            n = new Vector2(0, dy < 0 ? -1 : 1);
            p = new Vector2((Max(a.x - a.hx, b.x - b.hx) + Min(a.x + a.hx, b.x + b.hx)) / 2, a.y + n.y * a.hy);
            return oy;
        }

        // One fixed step (called by the frame loop after FixedUpdate): move, push out of still solids, then send messages.
        internal static void Simulate(float dt)
        {
            var cols = Colliders(-1);
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies are skipped entirely and stay still, whereas Unity moves them
                // by their velocity without gravity.
                if (rb.bodyType != RigidbodyType2D.Dynamic) continue;
                var v = new Vector2(rb.velocity.x, rb.velocity.y - 9.81f * rb.gravityScale * dt);
                var t = rb.transform;
                t.position += new Vector3(v.x * dt, v.y * dt, 0);
                if (!rb.freezeRotation && rb.spin != 0) { var e = t.rotation.eulerAngles; t.rotation = Quaternion.Euler(e.x, e.y, e.z + rb.spin * dt); }
                foreach (var c in cols)
                {
                    if (c.isTrigger || c.attachedRigidbody != rb) continue;
                    foreach (var s in cols)
                    {
                        // Only colliders without a dynamic body push back, so two dynamic bodies
                        // pass through each other, where Unity separates them.
                        if (s.isTrigger || s.Moves || s.attachedRigidbody == rb) continue;
                        float d = Hit(s.Shape(), c.Shape(), out var n, out _);
                        if (d <= 0) continue;
                        t.position += new Vector3(n.x * d, n.y * d, 0);
                        float vn = v.x * n.x + v.y * n.y;
                        if (vn >= 0) continue;
                        v = new Vector2(v.x - n.x * vn, v.y - n.y * vn);
                        // Friction (the two colliders' mixed as Box2D does) takes up to its share of the speed stopped
                        // into the contact off the speed along it.
                        float vt = v.x * n.y - v.y * n.x, f = Min(Abs(vt), -vn * Sqrt(c.friction * s.friction)) * Sign(vt);
                        v = new Vector2(v.x - n.y * f, v.y + n.x * f);
                    }
                }
                rb.velocity = v;
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            cols = Colliders(-1);
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    var ra = a.attachedRigidbody;
                    bool trig = a.isTrigger || b.isTrigger;
                    // Trigger pairs are tested even when neither side has a Rigidbody2D, where
                    // Unity reports nothing for such pairs.
                    if (ra && ra == b.attachedRigidbody || !trig && !a.Moves && !b.Moves) continue;
                    float d = Hit(a.Shape(), b.Shape(), out var n, out var p);
                    if (d <= -Eps) continue;
                    bool was = pairs.Contains((a, b)) || pairs.Contains((b, a));
                    now.Add((a, b));
                    if (!a.Live || !b.Live) continue;
                    if (trig) { Send(a, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", b); Send(b, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", a); }
                    else if (!was) { Send(a, "OnCollisionEnter2D", Col(b, p, new Vector2(-n.x, -n.y))); Send(b, "OnCollisionEnter2D", Col(a, p, n)); }
                }
            // Exit messages go only to trigger pairs, and OnCollisionStay2D and OnCollisionExit2D
            // are never sent, unlike Unity, which sends both.
            foreach (var (a, b) in pairs)
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && a && b && (a.isTrigger || b.isTrigger))
                { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
            pairs = now;
        }

        // The other side of a collision, seen from the receiver; normal points from the other collider toward the receiver.
        static Collision2D Col(Collider2D other, Vector2 p, Vector2 n)
        {
            var r = other.attachedRigidbody;
            var g = r ? r.gameObject : other.gameObject;
            return new Collision2D { collider = other, gameObject = g, transform = g.transform, contacts = new[] { new ContactPoint2D { point = p, normal = n } } };
        }
        static void Send(Collider2D self, string m, object arg)
        {
            Host.SendMessage(self.gameObject, m, arg);
            var r = self.attachedRigidbody;
            if (r && r.gameObject != self.gameObject) Host.SendMessage(r.gameObject, m, arg);
        }
    }
}
