// Stand-in for UnityEngine's 2-D physics, plainly: bodies move by velocity, axis-aligned overlaps send trigger messages, raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        // Force: velocity += force / mass x the fixed step; Impulse: velocity += force / mass.
        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;

        internal override void EngineEnable() => Physics2D.bodies.Add(this);

        internal override void EngineDisable()
        {
            Physics2D.bodies.Remove(this);
            velocity = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        static int ids;
        internal readonly int id = ++ids;

        public bool isTrigger;
        public Vector2 offset;

        // The nearest Rigidbody2D on this object or a parent.
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Centre => transform.TransformPoint(offset);

        // World half extents of the axis-aligned box; Radius > 0 for a circle.
        internal abstract Vector2 HalfExtents { get; }
        internal virtual float Radius => 0f;

        public Bounds bounds
        {
            get
            {
                var ext = HalfExtents;
                var c = transform.TransformPoint(offset);
                return new Bounds(c, new Vector3(ext.x * 2f, ext.y * 2f, 0f));
            }
        }

        internal override void EngineEnable() => Physics2D.colliders.Add(this);
        internal override void EngineDisable() => Physics2D.colliders.Remove(this);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 HalfExtents => new Vector2(Radius, Radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// A rotated box is taken as the axis-aligned box around it, so it overlaps and is hit over
        /// a larger area than Unity's oriented box.
        /// </summary>
        internal override Vector2 HalfExtents => Physics2D.Extents(transform, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        struct Shape
        {
            internal Collider2D collider;
            internal Rigidbody2D body;
            internal Vector2 centre, half;
            internal float radius;
        }

        sealed class ByLeft : IComparer<Shape>
        {
            public int Compare(Shape a, Shape b) => (a.centre.x - a.half.x).CompareTo(b.centre.x - b.half.x);
        }

        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();   // in play
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();   // enabled, in play
        static readonly ByLeft byLeft = new ByLeft();
        static Shape[] shapes = new Shape[64];
        static Dictionary<long, (Collider2D a, Collider2D b)> contacts = new Dictionary<long, (Collider2D, Collider2D)>();
        static Dictionary<long, (Collider2D a, Collider2D b)> next = new Dictionary<long, (Collider2D, Collider2D)>();

        // The first collider along the ray (one it starts inside counts, at distance 0) whose layer is in the mask.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            var dir = direction.normalized;
            var hit = new RaycastHit2D { distance = distance };
            foreach (var c in colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = RayDistance(Measure(c), origin, dir);
                if (d > hit.distance || d < 0f || hit.collider != null && d == hit.distance) continue;
                hit.collider = c;
                hit.distance = d;
                hit.point = origin + dir * d;
            }
            return hit.collider != null ? hit : default;
        }

        // Distance along the ray to the shape, or -1 when missed.
        static float RayDistance(Shape s, Vector2 o, Vector2 d)
        {
            if (s.radius > 0f)
            {
                var m = o - s.centre;
                float c = Vector2.Dot(m, m) - s.radius * s.radius;
                if (c <= 0f) return 0f;
                float b = Vector2.Dot(m, d), disc = b * b - c;
                if (b > 0f || disc < 0f) return -1f;
                return -b - MathF.Sqrt(disc);
            }
            float tMin = 0f, tMax = float.PositiveInfinity;
            if (!Slab(o.x, d.x, s.centre.x - s.half.x, s.centre.x + s.half.x, ref tMin, ref tMax)) return -1f;
            if (!Slab(o.y, d.y, s.centre.y - s.half.y, s.centre.y + s.half.y, ref tMin, ref tMax)) return -1f;
            return tMin;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        // World half extents of a size x size box on the transform, scaled and rotated, as an axis-aligned box.
        internal static Vector2 Extents(Transform t, Vector2 size)
        {
            var s = t.lossyScale;
            var r = t.rotation;
            Vector3 a = r * new Vector3(size.x * s.x / 2f, 0f, 0f), b = r * new Vector3(0f, size.y * s.y / 2f, 0f);
            return new Vector2(Math.Abs(a.x) + Math.Abs(b.x), Math.Abs(a.y) + Math.Abs(b.y));
        }

        static Shape Measure(Collider2D c) => new Shape
        {
            collider = c,
            centre = c.Centre,
            half = c.HalfExtents,
            radius = c.Radius,
        };

        static bool Overlap(in Shape a, in Shape b)
        {
            float dx = b.centre.x - a.centre.x, dy = b.centre.y - a.centre.y;
            if (Math.Abs(dx) > a.half.x + b.half.x || Math.Abs(dy) > a.half.y + b.half.y) return false;
            if (a.radius > 0f && b.radius > 0f) return dx * dx + dy * dy <= (a.radius + b.radius) * (a.radius + b.radius);
            if (a.radius > 0f) return CircleInBox(a, b);
            if (b.radius > 0f) return CircleInBox(b, a);
            return true;
        }

        static bool CircleInBox(in Shape circle, in Shape box)
        {
            float x = Math.Clamp(circle.centre.x, box.centre.x - box.half.x, box.centre.x + box.half.x) - circle.centre.x;
            float y = Math.Clamp(circle.centre.y, box.centre.y - box.half.y, box.centre.y + box.half.y) - circle.centre.y;
            return x * x + y * y <= circle.radius * circle.radius;
        }

        // One fixed step: move the bodies, then OnTriggerEnter2D / Stay2D / Exit2D for pairs of overlapping colliders.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            // Bodies move only by their own velocity here, with no gravity, drag or collision
            // response, unlike Unity, where a dynamic Rigidbody2D also falls under gravity and is
            // pushed apart from the colliders it hits.
            foreach (var rb in bodies)
                if (rb.velocity.x != 0f || rb.velocity.y != 0f) rb.transform.position += (Vector3)(rb.velocity * dt);

            int count = 0;
            foreach (var c in colliders)
            {
                if (count == shapes.Length) Array.Resize(ref shapes, count * 2);
                shapes[count] = Measure(c);
                shapes[count++].body = c.attachedRigidbody;
            }
            // Sweep along x: only pairs whose x ranges meet are tested.
            Array.Sort(shapes, 0, count, byLeft);
            next.Clear();
            for (int i = 0; i < count; i++)
            {
                ref Shape a = ref shapes[i];
                float right = a.centre.x + a.half.x;
                for (int j = i + 1; j < count; j++)
                {
                    ref Shape b = ref shapes[j];
                    if (b.centre.x - b.half.x > right) break;
                    // isTrigger is never read, and no Rigidbody2D is needed, so any two
                    // overlapping colliders exchange trigger messages here, unlike Unity, which
                    // sends OnTrigger messages only when one of the pair is a trigger, sends
                    // collision messages otherwise, and needs a Rigidbody2D on one of them.
                    if (ReferenceEquals(a.collider.go, b.collider.go) || !(a.body is null) && ReferenceEquals(a.body, b.body)
                        || !Overlap(a, b)) continue;
                    var (first, second) = a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider);
                    next[(long)first.id << 32 | (uint)second.id] = (first, second);
                }
            }
            Array.Clear(shapes, 0, count);
            foreach (var pair in next)
                Tell(contacts.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Value.a, pair.Value.b);
            foreach (var pair in contacts)
                if (!next.ContainsKey(pair.Key)) Tell("OnTriggerExit2D", pair.Value.a, pair.Value.b);
            (contacts, next) = (next, contacts);
        }

        // To the scripts on each collider's object (and its rigidbody's object), while it is in play.
        static void Tell(string message, Collider2D a, Collider2D b)
        {
            TellOne(message, a, b);
            TellOne(message, b, a);
        }

        static void TellOne(string message, Collider2D self, Collider2D other)
        {
            if (self.destroyed || !Engine.Running(self.go)) return;
            Engine.SendMessage(self.go, message, other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go) Engine.SendMessage(rb.go, message, other);
        }

        internal static void Clear()
        {
            bodies.Clear();
            colliders.Clear();
            contacts.Clear();
            next.Clear();
        }
    }
}
