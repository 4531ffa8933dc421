// Stand-in for the Unity engine: Physics2D overlap and cast queries over the scene's colliders, and RaycastHit2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).FindAll(c => c.Distance(point) <= radius).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return Colliders(layerMask).FindAll(c => c.Overlaps(min, max)).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, distance, layerMask).ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, radius, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        internal static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in EngineHost.ActiveSceneComponents<Collider2D>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        private static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len > 0f ? new Vector2(direction.x / len, direction.y / len) : direction;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
                if (c.Cast(origin, d, radius, distance, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D { collider = c, distance = t, normal = n, point = origin + d * t - n * radius });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }

    /// <summary>
    /// Unity's RaycastHit2D converts to bool, true when it has a collider; this stub has no such
    /// conversion, so a miss from CircleCast shows only as a null collider.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.BodyTransform : null;
        public float distance { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }
}
