// Stand-in for the Unity engine, not the engine: 2D physics as queries over box colliders, a
// rigidbody that moves by its velocity, and recorded collision ignores. No collision response and
// no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Queries treat each enabled collider on a live object whose layer bit is in the mask as an
    /// axis-aligned box from its Min and Max. Overlap tests are strict, so boxes that only touch do
    /// not hit. The ignore tables are recorded and read back, and nothing else here consults them.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 Min
        {
            get { return transform.position; }
        }

        internal virtual Vector2 Max
        {
            get { return transform.position; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;

        private Vector2 Half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y)) / 2;
            }
        }

        /// <summary>
        /// The box is centred at the offset carried through the transform and sized by the lossy
        /// scale but never rotated, whereas Unity's box turns with the transform.
        /// </summary>
        internal override Vector2 Min
        {
            get { return (Vector2)transform.TransformPoint(offset) - Half; }
        }

        internal override Vector2 Max
        {
            get { return (Vector2)transform.TransformPoint(offset) + Half; }
        }
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime / mass;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        /// <summary>
        /// Casts set this to the cast origin, and there are no distance or normal fields; Unity
        /// gives the contact point.
        /// </summary>
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        // The casts the scripts make have distance 0: each is an overlap of the shape at origin.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return BoxCastAll(origin, size, angle, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // The angle is ignored, and hits come in collider order rather than sorted by distance
            // as in Unity.
            Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2;
            return Colliders(layerMask)
                .Where(c => Overlaps(origin - half, origin + half, c.Min, c.Max))
                .Select(c => new RaycastHit2D { collider = c, point = origin })
                .ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask)
                .Where(c => Vector2.Distance(origin, Clamp(origin, c.Min, c.Max)) < radius)
                .Select(c => new RaycastHit2D { collider = c, point = origin })
                .ToArray();
        }

        // The nearest box that the ray meets within the distance; a ray starting inside a box hits it
        // at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction / direction.magnitude;
            RaycastHit2D nearest = new RaycastHit2D();
            float best = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float enter = 0;
                float exit = float.PositiveInfinity;
                if (Slab(origin.x, dir.x, c.Min.x, c.Max.x, ref enter, ref exit) && Slab(origin.y, dir.y, c.Min.y, c.Max.y, ref enter, ref exit) && enter <= exit && enter <= best)
                {
                    best = enter;
                    nearest = new RaycastHit2D { collider = c, point = origin + dir * enter };
                }
            }
            return nearest;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            Record(ignoredPairs, collider1, collider2, ignore);
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return ignoredPairs.Contains((collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Record(ignoredLayers, layer1, layer2, ignore);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers.Contains((layer1, layer2));
        }

        // Both orders of the pair are kept, so either order reads it back.
        private static void Record<T>(HashSet<(T, T)> pairs, T first, T second, bool ignore)
        {
            if (ignore)
            {
                pairs.Add((first, second));
                pairs.Add((second, first));
            }
            else
            {
                pairs.Remove((first, second));
                pairs.Remove((second, first));
            }
        }

        internal static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.Live()
                .Where(go => (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.enabled)
                .ToList();
        }

        internal static bool Overlaps(Vector2 minA, Vector2 maxA, Vector2 minB, Vector2 maxB)
        {
            return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y;
        }

        private static Vector2 Clamp(Vector2 p, Vector2 min, Vector2 max)
        {
            return new Vector2(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y));
        }

        private static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / dir;
            float t2 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }
    }
}
