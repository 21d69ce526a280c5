// Stand-in for the Unity engine's physics modules: bodies keep a velocity that the frame loop
// moves them by, colliders are boxes that raycasts and overlap queries test; no collisions are
// computed, and trigger messages come from PlayerLoop.Touch and Leave.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Mass plays no part here, whereas Unity divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Hit(Vector2 origin, Vector2 direction, float distance, out float along)
        {
            Vector2 scale = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + offset * scale;
            // The box stays axis-aligned whatever the transform's rotation, whereas in Unity a
            // BoxCollider2D turns with its transform.
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2;
            float tMin = 0, tMax = distance;
            float[] o = { origin.x - center.x, origin.y - center.y }, d = { direction.x, direction.y }, h = { half.x, half.y };
            along = 0;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (Math.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            along = tMin;
            return true;
        }

        internal float DistanceTo(Vector2 point)
        {
            Vector2 scale = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + offset * scale;
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2;
            float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static BoxCollider2D[] cached = new BoxCollider2D[0];
        static int cachedFrame = -1;

        static IEnumerable<BoxCollider2D> Colliders(int layerMask)
        {
            if (cachedFrame != Time.frameCount)
            {
                cached = Object.FindObjectsOfType<BoxCollider2D>();
                cachedFrame = Time.frameCount;
            }
            return cached.Where(c => c && c.enabled && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (BoxCollider2D c in Colliders(layerMask))
                if (c.Hit(origin, dir, distance, out float along) && along < best.distance)
                    best = new RaycastHit2D { collider = c, distance = along, point = origin + dir * along };
            return best.collider != null ? best : new RaycastHit2D();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.DistanceTo(point) <= radius).ToArray<Collider2D>();
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Force and Impulse are both scaled by deltaTime, and no mode divides by a mass. Unity
            // instead applies an Impulse at once and divides both Force and Impulse by the body's
            // mass.
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        }
    }

    public class Collider : Behaviour { }
}
