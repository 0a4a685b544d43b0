// Stand-in for Unity's 2D physics: bodies move by their velocity with no gravity, bounce off the
// solid colliders of objects without a body, and trigger contacts are reported once per entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// A body has only a velocity and is never pulled by gravity, unlike Unity, where a body
        /// with gravityScale 1 falls.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Player.Objects.Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(int, int)>();
            foreach (Collider2D mover in colliders)
            {
                var body = mover.GetComponent<Rigidbody2D>();
                if (body == null || !mover.gameObject.activeInHierarchy) continue;
                int parts = Math.Max(1, (int)Math.Ceiling(body.velocity.magnitude * dt / 0.05f));
                for (int part = 0; part < parts; part++)
                {
                    Vector3 p = mover.transform.position;
                    mover.transform.position = new Vector3(p.x + body.velocity.x * dt / parts, p.y + body.velocity.y * dt / parts, p.z);
                    foreach (Collider2D other in colliders)
                    {
                        if (other == mover || ignored.Contains((mover.gameObject.layer, other.gameObject.layer))
                            || !other.gameObject.activeInHierarchy || !mover.gameObject.activeInHierarchy) continue;
                        var contact = Contact(mover, other);
                        if (contact == null) continue;
                        if (mover.isTrigger || other.isTrigger)
                        {
                            var pair = mover.id < other.id ? (mover.id, other.id) : (other.id, mover.id);
                            if (now.Add(pair) && !touching.Contains(pair))
                            {
                                Tell(mover.gameObject, "OnTriggerEnter2D", other);
                                Tell(other.gameObject, "OnTriggerEnter2D", mover);
                            }
                        }
                        else if (other.GetComponent<Rigidbody2D>() == null)
                        {
                            // Only a body that meets a collider without a Rigidbody2D bounces or
                            // gets collision messages; two solid bodies pass through each other,
                            // unlike Unity, which collides them.
                            Bounce(mover, body, contact.Value);
                            Tell(mover.gameObject, "OnCollisionEnter2D", new Collision2D(other.gameObject));
                            Tell(other.gameObject, "OnCollisionEnter2D", new Collision2D(mover.gameObject));
                        }
                    }
                }
            }
            touching = now;
        }

        static void Tell(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Player.Send(b, message, argument);
        }

        /// <summary>Where the moving circle overlaps the other collider: the normal from it towards the circle, and how deep.</summary>
        static (Vector2 normal, float depth)? Contact(Collider2D mover, Collider2D other)
        {
            // Only a moving circle can touch anything, so a body with a box collider overlaps
            // nothing here, unlike Unity.
            if (!(mover is CircleCollider2D circle)) return null;
            Vector2 c = mover.transform.position;
            Vector2 o = other.transform.position;
            if (other is CircleCollider2D round)
            {
                Vector2 d = c - o;
                float gap = d.magnitude;
                return gap < circle.radius + round.radius ? (d / Math.Max(gap, 1e-6f), circle.radius + round.radius - gap) : null;
            }
            if (!(other is BoxCollider2D box)) return null;
            float hx = box.size.x / 2, hy = box.size.y / 2;
            Vector2 away = c - new Vector2(Math.Clamp(c.x, o.x - hx, o.x + hx), Math.Clamp(c.y, o.y - hy, o.y + hy));
            float distance = away.magnitude;
            if (distance >= circle.radius) return null;
            if (distance > 1e-6f) return (away / distance, circle.radius - distance);
            // The centre is inside the box: leave by the nearest side.
            float dx = hx - Math.Abs(c.x - o.x), dy = hy - Math.Abs(c.y - o.y);
            return dx < dy ? (new Vector2(c.x < o.x ? -1 : 1, 0), dx + circle.radius) : (new Vector2(0, c.y < o.y ? -1 : 1), dy + circle.radius);
        }

        /// <summary>Pushes the circle clear along the normal and mirrors its velocity on it.</summary>
        static void Bounce(Collider2D mover, Rigidbody2D body, (Vector2 normal, float depth) contact)
        {
            Vector2 n = contact.normal;
            Vector3 p = mover.transform.position;
            mover.transform.position = new Vector3(p.x + n.x * (contact.depth + 0.001f), p.y + n.y * (contact.depth + 0.001f), p.z);
            float along = body.velocity.x * n.x + body.velocity.y * n.y;
            if (along < 0) body.velocity = body.velocity - n * (2 * along);
        }
    }
}
