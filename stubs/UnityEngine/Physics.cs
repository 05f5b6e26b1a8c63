// Stand-in for Unity's 2D physics: bodies move by velocity under gravity; colliders overlap as boxes and circles in world space.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary> A body of mass 1: a force acts over one physics step of 0.02 s, as Unity's ForceMode2D.Force. </summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
        [NonSerialized] public Vector2 velocity;
        [NonSerialized] Vector2 m_force;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force) => m_force += force;

        internal void Simulate(float dt)
        {
            // A kinematic body returns here without moving, so its velocity does nothing in this
            // stub, unlike Unity, where a kinematic body still moves by its velocity while
            // ignoring forces and gravity.
            if (isKinematic) return;
            if (m_force != Vector2.zero) { velocity += m_force * Physics2D.FixedStep; m_force = Vector2.zero; }
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary> World-space corners of a box, or a circle (center, radius). </summary>
        internal virtual Vector2[] Corners() => null;
        internal virtual (Vector2 center, float radius) Circle() => default;

        internal Vector2 World(Vector2 local) => transform.TransformPoint(local);

        public bool OverlapPoint(Vector2 p)
        {
            var corners = Corners();
            if (corners == null) { var c = Circle(); return (p - c.center).magnitude <= c.radius; }
            return Physics2D.Inside(corners, p);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2[] Corners()
        {
            Vector2 h = size * 0.5f;
            return new[] { World(offset + new Vector2(-h.x, -h.y)), World(offset + new Vector2(h.x, -h.y)), World(offset + new Vector2(h.x, h.y)), World(offset + new Vector2(-h.x, h.y)) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override (Vector2, float) Circle()
        {
            var s = transform.lossyScale;
            return (World(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>
    /// Each frame before Update: bodies move; when two colliders start to overlap, one of them a trigger and one with
    /// a rigidbody, OnTriggerEnter2D(other) goes to the scripts on both objects (and on their bodies' objects).
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal const float FixedStep = 0.02f;
        static readonly HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { s_touching.Clear(); gravity = new Vector2(0, -9.81f); }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            // Bodies move once per frame by Time.deltaTime here, unlike Unity, which simulates in
            // fixed steps of Time.fixedDeltaTime, several or none per frame.
            if (dt > 0) foreach (var rb in Engine.Active<Rigidbody2D>()) rb.Simulate(dt);
            var colliders = Engine.Active<Collider2D>().ToArray();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var shapes = colliders.Select(c => new Shape(c)).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Pairs where neither collider is a trigger are skipped, so solid colliders
                    // pass through each other and get no OnCollisionEnter2D, unlike Unity, which
                    // resolves the contact.
                    if (!(a.isTrigger || b.isTrigger)) continue;
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ra == rb || !shapes[i].Overlaps(shapes[j])) continue;
                    now.Add((a, b));
                    if (s_touching.Contains((a, b))) continue;
                    // Only the enter message is sent; OnTriggerStay2D and OnTriggerExit2D never
                    // come, unlike Unity.
                    Send(a, b, ra); Send(b, a, rb);
                }
            s_touching.Clear(); s_touching.UnionWith(now);
        }

        static void Send(Collider2D self, Collider2D other, Rigidbody2D body)
        {
            if (!self || !other) return;
            self.gameObject.SendMessage("OnTriggerEnter2D", other);
            if (body != null && body.gameObject != self.gameObject && other) body.gameObject.SendMessage("OnTriggerEnter2D", other);
        }

        /// <summary>
        /// The direction is ignored and only colliders containing the origin are hit, unlike Unity,
        /// which casts a ray along the direction and returns hits by distance.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Engine.Active<Collider2D>().Where(c => c.OverlapPoint(origin)).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();

        #region Geometry
        /// <summary> A collider's world shape this frame: a box's corners or a circle, with its bounding box. </summary>
        struct Shape
        {
            public Vector2[] corners; public (Vector2 center, float radius) circle; public Vector2 min, max;
            public Shape(Collider2D c)
            {
                corners = c.Corners();
                circle = corners == null ? c.Circle() : default;
                var r = new Vector2(circle.radius, circle.radius);
                min = corners == null ? circle.center - r : new Vector2(corners.Min(p => p.x), corners.Min(p => p.y));
                max = corners == null ? circle.center + r : new Vector2(corners.Max(p => p.x), corners.Max(p => p.y));
            }
            public bool Overlaps(Shape o) => min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && Overlap(this, o);
        }

        static bool Overlap(Shape a, Shape b)
        {
            var pa = a.corners; var pb = b.corners;
            if (pa != null && pb != null) return !Separated(pa, pb) && !Separated(pb, pa);
            if (pa == null && pb == null) return (a.circle.center - b.circle.center).magnitude <= a.circle.radius + b.circle.radius;
            var poly = pa ?? pb; var circle = pa == null ? a.circle : b.circle;
            if (Inside(poly, circle.center)) return true;
            for (int i = 0; i < poly.Length; i++)
                if (Distance(circle.center, poly[i], poly[(i + 1) % poly.Length]) <= circle.radius) return true;
            return false;
        }

        static bool Separated(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < p.Length; i++)
            {
                var e = p[(i + 1) % p.Length] - p[i];
                var n = new Vector2(-e.y, e.x);
                float minP = p.Min(v => Dot(v, n)), maxP = p.Max(v => Dot(v, n));
                float minQ = q.Min(v => Dot(v, n)), maxQ = q.Max(v => Dot(v, n));
                if (maxP < minQ || maxQ < minP) return true;
            }
            return false;
        }

        internal static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        static float Distance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a; float len = Dot(ab, ab);
            float t = len == 0 ? 0 : Math.Clamp(Dot(p - a, ab) / len, 0, 1);
            return (p - (a + ab * t)).magnitude;
        }
        #endregion
    }
}
