// Stand-in for Unity's 2D physics: bodies move by their velocity with no gravity, bounce off the
// solid colliders of objects without a body, and trigger contacts are reported once per entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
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

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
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
                        Vector2? normal = Contact(mover, other);
                        if (normal == null) continue;
                        bool otherHasBody = other.GetComponent<Rigidbody2D>() != null;
                        if (mover.isTrigger || other.isTrigger)
                        {
                            var pair = mover.id < other.id ? (mover.id, other.id) : (other.id, mover.id);
                            if (now.Add(pair) && !touching.Contains(pair))
                            {
                                Tell(mover.gameObject, "OnTriggerEnter2D", other);
                                Tell(other.gameObject, "OnTriggerEnter2D", mover);
                            }
                        }
                        else if (!otherHasBody)
                        {
                            Bounce(mover, body, other, normal.Value);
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

        /// <summary>The normal from the other collider towards the moving circle where they overlap, else null.</summary>
        static Vector2? Contact(Collider2D mover, Collider2D other)
        {
            if (!(mover is CircleCollider2D circle)) return null;
            Vector2 c = mover.transform.position;
            Vector2 o = other.transform.position;
            if (other is CircleCollider2D round)
            {
                Vector2 d = c - o;
                return d.magnitude < circle.radius + round.radius ? d / Math.Max(d.magnitude, 1e-6f) : (Vector2?)null;
            }
            if (!(other is BoxCollider2D box)) return null;
            float hx = box.size.x / 2, hy = box.size.y / 2;
            var closest = new Vector2(Math.Clamp(c.x, o.x - hx, o.x + hx), Math.Clamp(c.y, o.y - hy, o.y + hy));
            Vector2 away = c - closest;
            if (away.magnitude >= circle.radius) return null;
            if (away.magnitude > 1e-6f) return away / away.magnitude;
            // The centre is inside the box: leave by the nearest side.
            float dx = hx - Math.Abs(c.x - o.x), dy = hy - Math.Abs(c.y - o.y);
            return dx < dy ? new Vector2(Math.Sign(c.x - o.x + 1e-9f), 0) : new Vector2(0, Math.Sign(c.y - o.y + 1e-9f));
        }

        /// <summary>Mirrors the velocity on the contact normal and pushes the circle clear.</summary>
        static void Bounce(Collider2D mover, Rigidbody2D body, Collider2D other, Vector2 n)
        {
            float r = ((CircleCollider2D)mover).radius + 0.001f;
            Vector2 c = mover.transform.position;
            Vector2 o = other.transform.position;
            if (other is BoxCollider2D box)
            {
                float hx = box.size.x / 2, hy = box.size.y / 2;
                var edge = new Vector2(Math.Clamp(c.x, o.x - hx, o.x + hx), Math.Clamp(c.y, o.y - hy, o.y + hy));
                if (n.x != 0 && Math.Abs(c.x - o.x) <= hx && Math.Abs(c.y - o.y) <= hy) edge.x = o.x + Math.Sign(n.x) * hx;
                if (n.y != 0 && Math.Abs(c.x - o.x) <= hx && Math.Abs(c.y - o.y) <= hy) edge.y = o.y + Math.Sign(n.y) * hy;
                c = edge + n * r;
            }
            mover.transform.position = new Vector3(c.x, c.y, mover.transform.position.z);
            float along = body.velocity.x * n.x + body.velocity.y * n.y;
            if (along < 0) body.velocity = body.velocity - n * (2 * along);
        }
    }
}
