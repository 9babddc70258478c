// Stand-in for the Unity engine: plain 2D physics, with no collision response, gravity or drag.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int value) => new LayerMask { mask = value };
    }

    // Mass 1; moved along by each physics step.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position => transform.position;

        /// <summary>
        /// Moves the transform at once in this stub; Unity's MovePosition moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // In this stub the mode is ignored and the mass taken as 1; Unity divides the force by
            // the body's mass.
            velocity += force * Time.fixedDeltaTime;
        }

        public void AddRelativeForce(Vector2 relativeForce) => AddForce(transform.rotation * relativeForce);

        // Degrees per second grow by the torque, in radians.
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime * Mathf.Rad2Deg;

        internal void Step()
        {
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
            transform.rotation = Quaternion.Euler(0, 0, angularVelocity * Time.fixedDeltaTime) * transform.rotation;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract (Vector2 min, Vector2 max) Box { get; }

        // The Rigidbody2D on this object or its nearest parent.
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D found = t.GetComponent<Rigidbody2D>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
    }

    // An axis-aligned box of size, scaled by the object's world scale, centred on its position.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Box
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
                Vector2 centre = transform.position;
                return (centre - half, centre + half);
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        internal static readonly List<(Collider2D, Collider2D)> pairs = new List<(Collider2D, Collider2D)>();

        const int DefaultRaycastLayers = ~(1 << 2);

        // The nearest collider on a layer of layerMask (all but 2, "Ignore Raycast", by default) that the ray enters
        // within distance, past those holding the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D hit = default;
            Vector2 unit = direction.normalized;
            foreach (Collider2D collider in Active<Collider2D>())
            {
                var (min, max) = collider.Box;
                // Colliders holding the origin are skipped here. Unity's default, with
                // Physics2D.queriesStartInColliders on, hits such a collider at distance 0.
                bool holds = origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y;
                if ((layerMask & 1 << collider.gameObject.layer) == 0 || holds)
                {
                    continue;
                }
                float enter = 0f, leave = float.PositiveInfinity;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (unit[axis] == 0f)
                    {
                        enter = origin[axis] < min[axis] || origin[axis] > max[axis] ? float.PositiveInfinity : enter;
                        continue;
                    }
                    float near = (min[axis] - origin[axis]) / unit[axis], far = (max[axis] - origin[axis]) / unit[axis];
                    enter = System.MathF.Max(enter, System.MathF.Min(near, far));
                    leave = System.MathF.Min(leave, System.MathF.Max(near, far));
                }
                if (enter <= leave && enter <= distance)
                {
                    distance = enter;
                    hit = new RaycastHit2D(collider);
                }
            }
            return hit;
        }

        static T[] Active<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        // Moves the bodies, then sends Enter to the new pairs of overlapping colliders and Exit to the trigger pairs that ended.
        internal static void Step()
        {
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.Step();
            }
            Collider2D[] colliders = Active<Collider2D>();
            Rigidbody2D[] bodies = colliders.Select(c => c.body).ToArray();
            var boxes = colliders.Select(c => c.Box).ToArray();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    bool overlap = boxes[i].min.x < boxes[j].max.x && boxes[j].min.x < boxes[i].max.x
                        && boxes[i].min.y < boxes[j].max.y && boxes[j].min.y < boxes[i].max.y;
                    if (overlap && (bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j])
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            var ended = pairs.Except(now).ToArray();
            var started = now.Except(pairs).ToArray();
            pairs.Clear();
            pairs.AddRange(now);
            // Only trigger pairs get an exit message in this stub. Unity also sends
            // OnCollisionExit2D when solid contacts end, and sends Stay messages each step, which
            // this stub never sends.
            foreach (var (a, b) in ended.Where(p => p.Item1.isTrigger || p.Item2.isTrigger))
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }
    }
}
