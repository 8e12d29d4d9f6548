// Stand-in for Unity's 2D physics: axis-aligned box colliders, bodies that move by their velocity
// (no gravity, no collision response), overlap queries, raycasts and the trigger and collision
// messages. The 3D Rigidbody only keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Min { get { return (Vector2)transform.position + offset; } }
        internal virtual Vector2 Max { get { return (Vector2)transform.position + offset; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Min { get { return (Vector2)transform.position + offset - size * 0.5f; } }
        internal override Vector2 Max { get { return (Vector2)transform.position + offset + size * 0.5f; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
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
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.Components(false).OfType<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle argument is ignored and the box stays axis-aligned, whereas Unity rotates
            // the box by angle degrees.
            Vector2 min = point - size * 0.5f, max = point + size * 0.5f;
            return Colliders(layerMask).FirstOrDefault(c => Overlaps(min, max, c.Min, c.Max));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FirstOrDefault(c =>
            {
                var closest = new Vector2(Mathf.Clamp(point.x, c.Min.x, c.Max.x), Mathf.Clamp(point.y, c.Min.y, c.Max.y));
                return Vector2.Distance(point, closest) <= radius;
            });
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return Colliders(layerMask).FirstOrDefault(c => point.x >= c.Min.x && point.x <= c.Max.x && point.y >= c.Min.y && point.y <= c.Max.y);
        }

        // The first box the ray meets within distance; a ray that starts inside a box hits it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Enter and exit are multiples of direction, which is never normalized. With a
                // direction of length 2, a box 4 units away reports distance 2, and the distance
                // limit is scaled the same way. Unity normalizes the direction and works in world
                // units.
                float enter = 0, exit = distance;
                if (!Slab(origin.x, direction.x, c.Min.x, c.Max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, direction.y, c.Min.y, c.Max.y, ref enter, ref exit)) continue;
                if (enter < best.distance) best = new RaycastHit2D { collider = c, distance = enter, point = origin + direction * enter };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static bool Overlaps(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax)
        {
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }

        static Rigidbody2D Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }

        // One physics step: bodies move, then contacts that begin or end send their messages.
        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Engine.Components(false).OfType<Rigidbody2D>().ToList())
                if (!body.isKinematic) body.transform.position += (Vector3)(body.velocity * step);

            List<Collider2D> all = Colliders(-1).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i].id < all[j].id ? all[i] : all[j], b = a == all[i] ? all[j] : all[i];
                    Rigidbody2D ra = Body(a), rb = Body(b);
                    // Any pair with a body on at least one side and two different bodies counts.
                    // So two kinematic bodies, or a kinematic body and a static collider, also get
                    // collision messages, whereas Unity by default reports such non-trigger
                    // contacts only when a dynamic body is involved.
                    if ((ra != null || rb != null) && ra != rb && Overlaps(a.Min, a.Max, b.Min, b.Max)) now.Add((a, b));
                }
            List<(Collider2D, Collider2D)> began = now.Where(p => !touching.Contains(p)).ToList();
            List<(Collider2D, Collider2D)> ended = touching.Where(p => !now.Contains(p)).ToList();
            touching = now;
            foreach ((Collider2D a, Collider2D b) in ended) Contact(a, b, "Exit2D");
            foreach ((Collider2D a, Collider2D b) in began) Contact(a, b, "Enter2D");
        }

        static void Contact(Collider2D a, Collider2D b, string phase)
        {
            if (a.gameObject == null || b.gameObject == null) return;
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendToObject(a.gameObject, "OnTrigger" + phase, b);
                Engine.SendToObject(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.SendToObject(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                Engine.SendToObject(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
            }
        }
    }
}
