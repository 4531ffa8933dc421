// Stand-in for the Unity engine: 2D colliders (circle and axis-aligned box) with the shape tests the plain physics needs.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        internal Transform BodyTransform
        {
            get { Rigidbody2D b = Body; return b != null ? b.transform : transform; }
        }

        internal Vector2 Center => new Vector2(transform.position.x, transform.position.y);

        // Distance from p to the shape, 0 inside.
        internal abstract float Distance(Vector2 p);
        internal abstract bool Overlaps(Vector2 min, Vector2 max);
        internal abstract bool Touches(Collider2D other);
        // Sweeps a circle of radius r from o along the unit direction d; t is 0 when it starts inside.
        internal abstract bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 n);

        internal static float BoxDistance(Vector2 p, Vector2 min, Vector2 max)
        {
            float dx = Math.Max(Math.Max(min.x - p.x, p.x - max.x), 0f);
            float dy = Math.Max(Math.Max(min.y - p.y, p.y - max.y), 0f);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override float Distance(Vector2 p)
        {
            Vector2 c = Center;
            return Math.Max(0f, MathF.Sqrt((p.x - c.x) * (p.x - c.x) + (p.y - c.y) * (p.y - c.y)) - WorldRadius);
        }

        internal override bool Overlaps(Vector2 min, Vector2 max) => BoxDistance(Center, min, max) <= WorldRadius;

        internal override bool Touches(Collider2D other) => other.Distance(Center) <= WorldRadius;

        internal override bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 n)
        {
            Vector2 c = Center;
            float rr = WorldRadius + r, mx = o.x - c.x, my = o.y - c.y, mm = mx * mx + my * my;
            t = 0f;
            n = new Vector2(-d.x, -d.y);
            if (mm <= rr * rr) return true;
            float b = mx * d.x + my * d.y, disc = b * b - mm + rr * rr;
            if (b >= 0f || disc < 0f) return false;
            t = -b - MathF.Sqrt(disc);
            n = new Vector2((mx + d.x * t) / rr, (my + d.y * t) / rr);
            return t <= max;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        private void Box(float r, out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = Center;
            float hx = Math.Abs(size.x * s.x) / 2 + r, hy = Math.Abs(size.y * s.y) / 2 + r;
            min = new Vector2(c.x - hx, c.y - hy);
            max = new Vector2(c.x + hx, c.y + hy);
        }

        internal override float Distance(Vector2 p)
        {
            Box(0f, out Vector2 min, out Vector2 max);
            return BoxDistance(p, min, max);
        }

        internal override bool Overlaps(Vector2 a, Vector2 b)
        {
            Box(0f, out Vector2 min, out Vector2 max);
            return min.x <= b.x && a.x <= max.x && min.y <= b.y && a.y <= max.y;
        }

        internal override bool Touches(Collider2D other)
        {
            Box(0f, out Vector2 min, out Vector2 max);
            return other.Overlaps(min, max);
        }

        // The swept circle meets the box grown by r (corners taken square).
        internal override bool Cast(Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 n)
        {
            Box(r, out Vector2 lo, out Vector2 hi);
            t = 0f;
            n = new Vector2(-d.x, -d.y);
            float far = float.PositiveInfinity;
            return Slab(o.x, d.x, lo.x, hi.x, new Vector2(1f, 0f), ref t, ref far, ref n)
                && Slab(o.y, d.y, lo.y, hi.y, new Vector2(0f, 1f), ref t, ref far, ref n)
                && t <= max;
        }

        private static bool Slab(float o, float d, float lo, float hi, Vector2 axis, ref float near, ref float far, ref Vector2 n)
        {
            if (d == 0f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > near)
            {
                near = t1;
                n = axis * (d > 0f ? -1f : 1f);
            }
            far = Math.Min(far, t2);
            return near <= far;
        }
    }
}
