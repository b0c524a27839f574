// A plain stand-in for the engine's 2D physics: not the engine, and no real physics. Bodies fall and
// move by their velocity, land on top of solid colliders, and triggers report contacts; colliders
// are axis-aligned boxes and rotation is ignored.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float gravityScale = 1f;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        public override Bounds bounds => new Bounds { center = transform.position + (Vector3)offset, size = size };
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest enabled collider, on a layer of the mask, that the box touches on its way from
        /// origin to origin + direction * distance.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = origin + direction * distance;
            Bounds swept = new Bounds { center = (origin + end) / 2f, size = new Vector2(Mathf.Abs(end.x - origin.x) + size.x, Mathf.Abs(end.y - origin.y) + size.y) };
            return new RaycastHit2D
            {
                collider = Colliders().Where(collider => (layerMask & 1 << collider.gameObject.layer) != 0 && Overlap(swept, collider.bounds, 0.0001f))
                    .OrderBy(collider => Vector2.Distance(origin, new Vector2(Mathf.Clamp(origin.x, collider.bounds.min.x, collider.bounds.max.x), Mathf.Clamp(origin.y, collider.bounds.min.y, collider.bounds.max.y))))
                    .FirstOrDefault()
            };
        }

        /// <summary>
        /// One physics step: each simulated body falls and moves, and one moving down into a solid
        /// collider is set on its top; then the trigger contacts that began or ended are reported to
        /// both objects.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(body => body.simulated))
            {
                body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                foreach (Collider2D own in colliders.Where(own => own.gameObject == body.gameObject && !own.isTrigger && body.velocity.y < 0f))
                {
                    foreach (Collider2D other in colliders.Where(other => other.gameObject != body.gameObject && !other.isTrigger && Overlap(own.bounds, other.bounds, 0f)))
                    {
                        body.transform.position += new Vector3(0f, other.bounds.max.y - own.bounds.min.y, 0f);
                        body.velocity = new Vector2(body.velocity.x, 0f);
                    }
                }
            }

            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                foreach (Collider2D other in colliders.Skip(i + 1))
                {
                    if ((colliders[i].isTrigger || other.isTrigger) && colliders[i].gameObject != other.gameObject && Overlap(colliders[i].bounds, other.bounds, 0f))
                    {
                        touching.Add((colliders[i], other));
                    }
                }
            }
            // A disabled or destroyed collider is no longer among them, so its contacts end too.
            touching.Except(before).ToList().ForEach(pair => Tell("OnTriggerEnter2D", pair.Item1, pair.Item2));
            before.Except(touching).ToList().ForEach(pair => Tell("OnTriggerExit2D", pair.Item1, pair.Item2));
        }

        static void Tell(string message, Collider2D a, Collider2D b)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.components.ToArray().OfType<MonoBehaviour>().Where(behaviour => behaviour.awoken && !behaviour.destroyed))
                {
                    World.Send(behaviour, message, other);
                }
            }
        }

        static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(collider => collider.enabled).ToList();

        // With a margin above zero, boxes that only touch count as overlapping.
        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
        }
    }
}
