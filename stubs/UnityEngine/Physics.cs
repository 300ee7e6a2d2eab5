// Stand-in for the Unity engine: 2D physics as plain as the game needs. Dynamic bodies fall and move
// by their velocity and stop short of solid colliders; overlaps send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kinematic bodies are skipped here, so their velocity never moves them, unlike Unity, where a
    /// kinematic body still moves by its velocity.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1;
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * Scale.x, offset.y * Scale.y);
        internal abstract bool Contains(Vector2 point);
        /// <summary>The point of this collider nearest to the given one.</summary>
        internal abstract Vector2 Nearest(Vector2 point);

        internal bool Overlaps(Collider2D other)
        {
            if (this is BoxCollider2D a && other is BoxCollider2D b)
                return Math.Abs(a.Center.x - b.Center.x) < a.Half.x + b.Half.x && Math.Abs(a.Center.y - b.Center.y) < a.Half.y + b.Half.y;
            CircleCollider2D circle = this as CircleCollider2D ?? (CircleCollider2D)other;
            Collider2D rest = circle == this ? other : this;
            return Vector2.Distance(rest.Nearest(circle.Center), circle.Center) < circle.Radius;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Half => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);

        internal override bool Contains(Vector2 point) =>
            Math.Abs(point.x - Center.x) <= Half.x && Math.Abs(point.y - Center.y) <= Half.y;

        internal override Vector2 Nearest(Vector2 point) => new Vector2(
            Math.Clamp(point.x, Center.x - Half.x, Center.x + Half.x), Math.Clamp(point.y, Center.y - Half.y, Center.y + Half.y));
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius => radius * Math.Max(Scale.x, Scale.y);

        internal override bool Contains(Vector2 point) => Vector2.Distance(point, Center) <= Radius;

        internal override Vector2 Nearest(Vector2 point) =>
            Contains(point) ? point : Center + (point - Center).normalized * Radius;
    }

    public sealed class Collision2D
    {
        internal Collision2D(Collider2D other) => collider = other;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>A point test: the enabled collider containing the point, triggers included,
        /// nearest the camera (lowest z), the latest created on a tie.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction argument is never read here, unlike Unity's Raycast, which casts along
            // it and can hit colliders away from the origin.
            Collider2D best = null;
            foreach (Collider2D c in Colliders().Where(c => c.Contains(origin)))
                if (best == null || c.transform.position.z < best.transform.position.z
                    || (c.transform.position.z == best.transform.position.z && c.id > best.id))
                    best = c;
            return new RaycastHit2D { collider = best };
        }

        /// <summary>One step of 1/60 s, then the contacts that began or ended.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).ToList())
            {
                if (body == null || body.bodyType != RigidbodyType2D.Dynamic || (body.destroyAt >= 0 && body.destroyAt <= Time.time))
                    continue;
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
                Vector3 start = body.transform.position;
                body.transform.position = start + (Vector3)(body.velocity * Time.deltaTime);
                Collider2D[] own = body.GetComponents<Collider2D>().Where(c => c.enabled).ToArray();
                // Any overlap with a solid collider returns the body to where the step began and
                // zeroes its velocity, unlike Unity, which resolves the contact and lets the body
                // go on moving.
                if (colliders.Any(c => !c.isTrigger && c.gameObject != body.gameObject && own.Any(o => o.Overlaps(c))))
                {
                    body.transform.position = start;
                    body.velocity = Vector2.zero;
                }
            }

            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b))
                        now[(a.id, b.id)] = (a, b);
                }
            foreach (var pair in now.Where(p => !contacts.ContainsKey(p.Key)).ToList())
            {
                (Collider2D a, Collider2D b) = pair.Value;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)).ToList())
            {
                (Collider2D a, Collider2D b) = pair.Value;
                // Solid contacts that end send nothing here, unlike Unity, which sends
                // OnCollisionExit2D; no stay messages are sent for either kind of contact.
                if (!a.isTrigger && !b.isTrigger)
                    continue;
                if (a.gameObject)
                    Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
                if (b.gameObject)
                    Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts.Clear();
            foreach (var pair in now)
                contacts[pair.Key] = pair.Value;
        }
    }
}
