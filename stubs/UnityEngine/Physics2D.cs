// Stand-in for UnityEngine.Physics2D and the 2D colliders: axis-aligned boxes and circles from the transform
// (position, lossyScale; rotation ignored), ray and point queries, trigger enter/exit between overlapping colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal Vector2 center
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        // World half extents of the axis-aligned box that holds the shape.
        internal abstract Vector2 extents { get; }
        internal abstract bool Contains(Vector2 p);
        internal virtual bool circle => false;

        // Enabled colliders on active objects, in creation order.
        internal static List<Collider2D> All()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.objects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
            }
        }

        internal override bool Contains(Vector2 p)
        {
            Vector2 c = center, e = extents;
            return Math.Abs(p.x - c.x) <= e.x && Math.Abs(p.y - c.y) <= e.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 extents => new Vector2(worldRadius, worldRadius);
        internal override bool circle => true;

        internal override bool Contains(Vector2 p)
        {
            Vector2 c = center;
            float r = worldRadius, dx = p.x - c.x, dy = p.y - c.y;
            return dx * dx + dy * dy <= r * r;
        }
    }

    /// <summary>
    /// Unity's RaycastHit2D also carries point, normal and fraction and converts to bool; this stub
    /// has only collider and distance, and collider is null on a miss.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        internal const int IgnoreRaycastLayer = 2;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // The nearest collider the ray meets within distance (a ray starting inside one meets it at 0).
        // A zero direction asks which collider holds the origin. The Ignore Raycast layer is skipped, as by default.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            foreach (var c in Collider2D.All())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                float t;
                if (len == 0f)
                {
                    t = c.Contains(origin) ? 0f : float.PositiveInfinity;
                }
                else
                {
                    t = Enter(c, origin, new Vector2(direction.x / len, direction.y / len));
                }
                if (t <= distance && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, distance = t };
                }
            }
            return best;
        }

        // Distance along the unit ray d to where it enters c, or infinity.
        static float Enter(Collider2D c, Vector2 o, Vector2 d)
        {
            if (c.Contains(o))
            {
                return 0f;
            }
            Vector2 m = c.center, e = c.extents;
            if (c.circle)
            {
                float fx = o.x - m.x, fy = o.y - m.y;
                float b = fx * d.x + fy * d.y, q = fx * fx + fy * fy - e.x * e.x;
                float disc = b * b - q;
                if (disc < 0f || b > 0f)
                {
                    return float.PositiveInfinity;
                }
                return -b - (float)Math.Sqrt(disc);
            }
            float tMin = 0f, tMax = float.PositiveInfinity;
            if (!Slab(o.x, d.x, m.x - e.x, m.x + e.x, ref tMin, ref tMax) || !Slab(o.y, d.y, m.y - e.y, m.y + e.y, ref tMin, ref tMax))
            {
                return float.PositiveInfinity;
            }
            return tMin;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        // A collider's world shape, taken once per check.
        struct Shape
        {
            public Collider2D c;
            public Vector2 m, e;
        }

        static bool Overlap(Shape a, Shape b)
        {
            Vector2 ca = a.m, ea = a.e, cb = b.m, eb = b.e;
            bool ac = a.c.circle, bc = b.c.circle;
            if (ac && bc)
            {
                float dx = ca.x - cb.x, dy = ca.y - cb.y, r = ea.x + eb.x;
                return dx * dx + dy * dy < r * r;
            }
            if (ac || bc)
            {
                Vector2 cc = ac ? ca : cb, boxC = ac ? cb : ca, boxE = ac ? eb : ea;
                float r = ac ? ea.x : eb.x;
                float px = Math.Clamp(cc.x, boxC.x - boxE.x, boxC.x + boxE.x) - cc.x;
                float py = Math.Clamp(cc.y, boxC.y - boxE.y, boxC.y + boxE.y) - cc.y;
                return px * px + py * py < r * r;
            }
            return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y;
        }

        // Enter/exit for pairs (one a trigger) that start or stop overlapping; a pair whose collider went
        // away (disabled, inactive, destroyed) is forgotten without an exit.
        internal static void CheckTriggers()
        {
            var all = Collider2D.All();
            var shapes = all.ConvertAll(c => new Shape { c = c, m = c.center, e = c.extents });
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Pairs need no Rigidbody2D here, unlike Unity, where trigger messages need a
                    // Rigidbody2D on at least one of the two colliders.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(shapes[i], shapes[j]))
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            var live = new HashSet<Collider2D>(all);
            var gone = new List<(Collider2D, Collider2D)>();
            foreach (var pair in contacts)
            {
                // In Unity, with Physics2D.callbacksOnDisable at its default of true, disabling a
                // collider still sends OnTriggerExit2D; here such a pair only drops out of
                // contacts.
                if (!now.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2))
                {
                    gone.Add(pair);
                }
            }
            var began = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now)
            {
                if (!contacts.Contains(pair))
                {
                    began.Add(pair);
                }
            }
            contacts = now;
            foreach (var (a, b) in gone)
            {
                Tell(a, b, "OnTriggerExit2D");
            }
            // Only enter and exit are sent. Unity also sends OnTriggerStay2D to overlapping pairs
            // on every physics step, which this stub never does.
            foreach (var (a, b) in began)
            {
                Tell(a, b, "OnTriggerEnter2D");
            }
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            if (a != null && b != null)
            {
                Engine.Send(a.gameObject, message, b);
                Engine.Send(b.gameObject, message, a);
            }
        }

        internal static void Reset() => contacts.Clear();
    }
}
