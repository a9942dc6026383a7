// Stand-in for the Unity engine (UnityEngine): 2D physics. Each fixed step moves the simulated
// bodies; a body's circle collider bounces off the colliders that have no body, and the engine's
// collision and trigger messages follow.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool simulated = true;
        [NonSerialized] internal HashSet<Collider2D> triggersInside = new HashSet<Collider2D>();

        /// <summary>
        /// A force over one fixed step: velocity changes by force / mass * fixedDeltaTime.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center { get { return transform.position + Vector3.Scale(offset, transform.lossyScale); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public struct RaycastHit2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Fills results with the enabled colliders on the mask's layers that overlap the circle.
        /// </summary>
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider2D other in Colliders(false))
            {
                if (count < results.Length && (layerMask & (1 << other.gameObject.layer)) != 0 && Overlap(point, radius, other, out _, out _))
                {
                    results[count++] = other;
                }
            }
            return count;
        }

        static List<Collider2D> Colliders(bool withoutBodyOnly)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.live && (!withoutBodyOnly || go.GetComponent<Rigidbody2D>() is null))
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider2D collider && collider.enabled)
                        {
                            found.Add(collider);
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Moves each simulated body by its velocity (and gravity unless kinematic). A body with a
        /// circle collider moves in steps of under half its radius; at each it is pushed out of the
        /// static colliders it overlaps, its velocity reflected, then OnCollisionEnter2D is sent,
        /// and OnTriggerEnter2D once for each trigger it enters.
        /// </summary>
        internal static void Step(float step)
        {
            List<Collider2D> statics = Colliders(true);
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.objects)
            {
                Rigidbody2D body = go.live ? go.GetComponent<Rigidbody2D>() : null;
                if (body != null && body.simulated)
                {
                    bodies.Add(body);
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * step;
                }
                CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
                float left = step;
                while (left > 0f && body && body.simulated && body.gameObject.live)
                {
                    bool colliding = circle && circle.enabled && !circle.isTrigger;
                    float speed = body.velocity.magnitude;
                    float dt = colliding && speed > 0f ? Mathf.Min(left, circle.WorldRadius * 0.45f / speed) : left;
                    body.transform.position += (Vector3)(body.velocity * dt);
                    left -= dt;
                    if (colliding)
                    {
                        Collide(body, circle, statics);
                    }
                }
            }
        }

        static void Collide(Rigidbody2D body, CircleCollider2D circle, List<Collider2D> statics)
        {
            foreach (Collider2D other in statics)
            {
                if (!other || !other.enabled || !other.gameObject.live || !circle.enabled || !body.simulated)
                {
                    continue;
                }
                if (!Overlap(circle.Center, circle.WorldRadius, other, out Vector2 normal, out float depth))
                {
                    body.triggersInside.Remove(other);
                }
                else if (other.isTrigger)
                {
                    if (body.triggersInside.Add(other))
                    {
                        Engine.SendToAll(body.gameObject, "OnTriggerEnter2D", other);
                    }
                }
                else
                {
                    body.transform.position += (Vector3)(normal * depth);
                    float along = Vector2.Dot(body.velocity, normal);
                    if (along < 0f)
                    {
                        body.velocity -= 2f * along * normal;
                    }
                    Collision2D collision = new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal } } };
                    Engine.SendToAll(body.gameObject, "OnCollisionEnter2D", collision);
                }
            }
        }

        /// <summary>
        /// Whether a circle overlaps the collider (boxes turned by multiples of 90 degrees); normal points from the collider to the circle's
        /// centre and depth is how far the circle must move along it to be clear.
        /// </summary>
        static bool Overlap(Vector2 center, float radius, Collider2D other, out Vector2 normal, out float depth)
        {
            Vector2 otherCenter = other.Center;
            if (other is CircleCollider2D otherCircle)
            {
                Vector2 apart = center - otherCenter;
                float reach = radius + otherCircle.WorldRadius;
                float distance = apart.magnitude;
                normal = distance > 0f ? apart / distance : Vector2.up;
                depth = reach - distance;
                return distance < reach;
            }
            Vector3 scale = other.transform.lossyScale;
            Vector2 size = ((BoxCollider2D)other).size;
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2f;
            if (Math.Abs(Math.Sin(other.transform.eulerAngles.z * Math.PI / 180.0)) > 0.5)
            {
                half = new Vector2(half.y, half.x);
            }
            Vector2 local = center - otherCenter;
            Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            Vector2 outward = local - closest;
            float gap = outward.magnitude;
            if (gap > 0f)
            {
                normal = outward / gap;
                depth = radius - gap;
                return gap < radius;
            }
            float toSide = half.x - Math.Abs(local.x);
            float toTop = half.y - Math.Abs(local.y);
            normal = toSide < toTop ? new Vector2(Math.Sign(local.x) >= 0 ? 1 : -1, 0) : new Vector2(0, Math.Sign(local.y) >= 0 ? 1 : -1);
            depth = Math.Min(toSide, toTop) + radius;
            return true;
        }
    }
}
