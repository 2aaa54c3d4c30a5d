// Stand-in for the Unity engine's 2D physics (UnityEngine): axis-aligned box colliders at their
// transform's x, y, ray and circle queries, and trigger messages. Written from what src/ calls;
// not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 extent { get { return new Vector2(0.5f, 0.5f); } }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal float minX { get { return transform.position.x - extent.x; } }
        internal float maxX { get { return transform.position.x + extent.x; } }
        internal float minY { get { return transform.position.y - extent.y; } }
        internal float maxY { get { return transform.position.y + extent.y; } }

        internal bool Overlaps(Collider2D other)
        {
            return minX < other.maxX && other.minX < maxX && minY < other.maxY && other.minY < maxY;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extent { get { return size * 0.5f; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live() { return PlayerLoop.components.OfType<Collider2D>().Where(c => c.Live).ToList(); }

        // The nearest collider along the ray; one that holds the origin is hit at distance 0, and
        // of equal distances the one made last (laid on top) wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D c in Live()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, direction.x, c.minX, c.maxX, ref enter, ref exit)) continue;
                if (!Slab(origin.y, direction.y, c.minY, c.maxY, ref enter, ref exit)) continue;
                if (enter <= nearest) {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0) return start >= min && start <= max;
            float t1 = (min - start) / dir, t2 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Live().Where(c => {
                float dx = Math.Max(c.minX - point.x, Math.Max(0, point.x - c.maxX));
                float dy = Math.Max(c.minY - point.y, Math.Max(0, point.y - c.maxY));
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        // Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects of each pair
        // that overlaps with at least one trigger.
        internal static void Simulate()
        {
            List<Collider2D> live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++) {
                for (int j = i + 1; j < live.Count; j++) {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && !SameBody(a, b) && a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var pair in now) Send(touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair);
            foreach (var pair in touching) {
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) Send("OnTriggerExit2D", pair);
            }
            touching = now;
        }

        // An object and its children move as one body, whose colliders never touch each other.
        static bool SameBody(Collider2D a, Collider2D b)
        {
            return a.transform.Descendants().Contains(b.transform) || b.transform.Descendants().Contains(a.transform);
        }

        static void Send(string message, (Collider2D a, Collider2D b) pair)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }
    }
}
