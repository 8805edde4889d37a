// Stand-in for the Unity engine, not Unity itself: 2D physics of axis-aligned boxes, with gravity,
// push-out, contact messages and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
        public float mass = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size centred on its object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>How far the two boxes overlap along an axis; negative where they are apart.</summary>
        internal float Overlap(BoxCollider2D other, int axis) =>
            (size[axis] + other.size[axis]) / 2 - Math.Abs(((Vector2)transform.position)[axis] - ((Vector2)other.transform.position)[axis]);

        /// <summary>Whether the segment touches the box, its edges included.</summary>
        internal bool Crosses(Vector2 from, Vector2 to)
        {
            float enter = 0, leave = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = from[axis], length = to[axis] - start;
                float centre = ((Vector2)transform.position)[axis], half = size[axis] / 2 + 1e-5f;
                if (length == 0)
                {
                    if (Math.Abs(start - centre) > half)
                        return false;
                    continue;
                }
                float t1 = (centre - half - start) / length, t2 = (centre + half - start) / length;
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter <= leave;
        }
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Collider2D collider;

        internal Collision2D(Collider2D other)
        {
            gameObject = other.gameObject;
            collider = other;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private const float Gravity = 9.81f;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Every box, triggers too, that the segment from origin touches, one it starts in included.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
            Boxes().Where(box => box.Crosses(origin, origin + direction * distance))
                .Select(box => new RaycastHit2D { collider = box }).ToArray();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        /// <summary>
        /// The boxes come in scene order, so RaycastAll's hits are not sorted by distance as
        /// Unity's are.
        /// </summary>
        private static List<BoxCollider2D> Boxes() =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();

        internal static void Clear()
        {
            touching.Clear();
            ignored.Clear();
        }

        /// <summary>Moves the bodies, pushes them out of solid boxes, then sends the contact messages.</summary>
        internal static void Step()
        {
            List<BoxCollider2D> boxes = Boxes();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeSelf).Select(o => o.rigidbody2D).Where(b => b != null && !b.isKinematic))
            {
                // Mass is never read here, while Unity uses it when bodies push each other.
                body.velocity.y -= Gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (own == null || own.isTrigger)
                    continue;
                foreach (BoxCollider2D other in boxes.Where(b => b.gameObject != own.gameObject && !b.isTrigger && !ignored.Contains((own, b))))
                {
                    float x = own.Overlap(other, 0), y = own.Overlap(other, 1);
                    if (x <= 0 || y <= 0)
                        continue;
                    // Out along the shallower axis, and the speed along it is lost.
                    if (x < y)
                    {
                        body.transform.position.x += own.transform.position.x < other.transform.position.x ? -x : x;
                        body.velocity.x = 0;
                    }
                    else
                    {
                        body.transform.position.y += own.transform.position.y < other.transform.position.y ? -y : y;
                        body.velocity.y = 0;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || ignored.Contains((a, b)) || a.Overlap(b, 0) < -1e-4f || a.Overlap(b, 1) < -1e-4f)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Any two overlapping boxes get messages, even when neither object has a
                    // Rigidbody2D, which Unity requires of at least one. No Exit or Stay messages
                    // are ever sent, unlike Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter2D", b);
                        b.gameObject.Send("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        a.gameObject.Send("OnCollisionEnter2D", new Collision2D(b));
                        b.gameObject.Send("OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            touching = now;
        }
    }
}
