// Stand-in for the Unity engine (2D colliders and box/ray queries), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { mask = bits }; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    /// <summary>
    /// Only collider, point and distance are filled in this stub; Unity's RaycastHit2D also gives
    /// normal, fraction, centroid and rigidbody.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// Queries against the enabled BoxCollider2Ds of active scene objects on the mask's layers. Boxes are
    /// taken axis-aligned (a turned box by its bounding box): offset and size scaled by the lossy scale.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Nearest(Cast(origin, Vector2.zero, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Nearest(Cast(origin, size, angle, direction, distance, layerMask));
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, size, angle, direction, distance, layerMask).ToArray();
        }

        private static RaycastHit2D Nearest(List<RaycastHit2D> hits)
        {
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        private static Vector2 HalfExtents(Vector2 size, float angle)
        {
            float r = angle * Mathf.Deg2Rad;
            float c = Math.Abs((float)Math.Cos(r)), s = Math.Abs((float)Math.Sin(r));
            float hx = Math.Abs(size.x) / 2f, hy = Math.Abs(size.y) / 2f;
            return new Vector2(c * hx + s * hy, s * hx + c * hy);
        }

        /// <summary>The hits along the sweep, nearest first; with no direction or distance 0 an overlap at the origin.</summary>
        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // The cast box, not only the colliders, is replaced by its axis-aligned bounding box
            // here. A BoxCast with an angle that is not a multiple of 90 degrees can therefore
            // report hits that Unity's exact turned box would miss.
            Vector2 castHalf = HalfExtents(size, angle);
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) distance = 0f;
            foreach (Object o in Engine.FindLive(typeof(BoxCollider2D)))
            {
                BoxCollider2D box = (BoxCollider2D)o;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Transform t = box.transform;
                Vector3 scale = t.lossyScale;
                Vector2 center = t.TransformPoint(box.offset);
                Vector2 half = HalfExtents(new Vector2(box.size.x * scale.x, box.size.y * scale.y), t.eulerAngles.z);
                Vector2 reach = half + castHalf;
                if (!Sweep(origin - center, dir, reach, distance, out float hitAt)) continue;
                Vector2 at = origin + dir * hitAt;
                Vector2 point = new Vector2(Mathf.Clamp(at.x, center.x - half.x, center.x + half.x), Mathf.Clamp(at.y, center.y - half.y, center.y + half.y));
                hits.Add(new RaycastHit2D { collider = box, point = point, distance = hitAt });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        /// <summary>Slab test of a ray from p (relative to the box centre) against a box of half extents reach.</summary>
        private static bool Sweep(Vector2 p, Vector2 dir, Vector2 reach, float distance, out float hitAt)
        {
            float enter = 0f, exit = distance;
            hitAt = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float po = axis == 0 ? p.x : p.y, d = axis == 0 ? dir.x : dir.y, r = axis == 0 ? reach.x : reach.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (po < -r || po > r) return false;
                    continue;
                }
                float t1 = (-r - po) / d, t2 = (r - po) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                enter = Math.Max(enter, t1);
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            hitAt = enter;
            return true;
        }
    }
}
