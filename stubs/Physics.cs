// A plain stand-in of the Unity engine's 2D physics: axis-aligned boxes at their transform's
// position, no rotation, no friction, no bounce; gravity, forces, a rope-like spring joint,
// contact messages and the queries that the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, mass = 1f;
        public PhysicsMaterial2D sharedMaterial;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * ((mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / mass);
    }

    /// <summary>
    /// Here distance is only a maximum, enforced as a hard limit. Unity's SpringJoint2D is a spring
    /// that also pushes back a body closer than distance.
    /// </summary>
    public class SpringJoint2D : Behaviour
    {
        public float distance = 1f;
        public Rigidbody2D connectedBody;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1), offset;
        /// <summary>
        /// Bounds ignore the transform's scale and rotation, which Unity applies to a box's size
        /// and offset, so flipping an object does not mirror its offset here.
        /// </summary>
        internal Vector2 Min => (Vector2)transform.position + offset - size * .5f;
        internal Vector2 Max => (Vector2)transform.position + offset + size * .5f;
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Only the other object is filled in. Unity's Collision2D also gives the contact points,
    /// relative velocity and colliders.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        const float Gap = 1e-3f, Touch = 1e-2f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask = ~0) => Engine.objects
            .Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        // A collider moves with the body on its object or on its parent.
        static Rigidbody2D Body(Collider2D c) => c.GetComponent<Rigidbody2D>() ?? c.transform.parent?.GetComponent<Rigidbody2D>();

        static float Distance(Collider2D c, Vector2 p)
        {
            float dx = Math.Max(0, Math.Max(c.Min.x - p.x, p.x - c.Max.x)), dy = Math.Max(0, Math.Max(c.Min.y - p.y, p.y - c.Max.y));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Distance(c, point) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        // The nearest box that the ray crosses; a ray that starts inside a box hits it at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var c in Colliders(layerMask))
            {
                float near = 0, far = distance;
                for (int i = 0; i < 2; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] < c.Min[i] || origin[i] > c.Max[i]) far = -1;
                        continue;
                    }
                    float a = (c.Min[i] - origin[i]) / direction[i], b = (c.Max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near <= far && (!hit || near < (hit.point - origin).magnitude))
                    hit = new RaycastHit2D { collider = c, point = origin + direction * near };
            }
            return hit;
        }

        internal static void Step()
        {
            var live = Engine.objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b))
            {
                body.velocity += Vector2.up * (-9.81f * body.gravityScale * Time.fixedDeltaTime);
                Move(body, body.velocity * Time.fixedDeltaTime);
            }
            // The joint keeps its body within distance of the connected body, like a rope.
            foreach (var joint in live.Select(g => g.GetComponent<SpringJoint2D>()).Where(j => j && j.enabled && j.connectedBody))
            {
                var body = joint.GetComponent<Rigidbody2D>();
                Vector2 anchor = joint.connectedBody.transform.position, direction = (Vector2)joint.transform.position - anchor;
                float length = direction.magnitude;
                if (length <= joint.distance) continue;
                direction = direction * (1f / length);
                Move(body, anchor + direction * joint.distance - (Vector2)joint.transform.position);
                float outward = Vector2.Dot(body.velocity, direction);
                if (outward > 0) body.velocity -= direction * outward;
            }
            Contacts();
        }

        // Moves one axis at a time and stops against solid colliders, resting in touch with them.
        static void Move(Rigidbody2D body, Vector2 delta)
        {
            var solid = Colliders().Where(c => !c.isTrigger).ToLookup(c => Body(c) == body);
            IEnumerable<Collider2D> own = solid[true], others = solid[false];
            for (int i = 0, j = 1; i < 2; i++, j--)
            {
                float d = delta[i];
                foreach (var a in own)
                    foreach (var o in others)
                    {
                        if (a.Min[j] >= o.Max[j] - Gap || a.Max[j] <= o.Min[j] + Gap) continue;
                        if (d > 0 && a.Max[i] <= o.Min[i] + Gap) d = Math.Min(d, Math.Max(0, o.Min[i] - a.Max[i]));
                        if (d < 0 && a.Min[i] >= o.Max[i] - Gap) d = Math.Max(d, Math.Min(0, o.Max[i] - a.Min[i]));
                    }
                if (d != delta[i])
                {
                    var v = body.velocity;
                    v[i] = 0;
                    body.velocity = v;
                }
                Vector2 p = body.transform.position;
                p[i] += d;
                body.transform.position = p;
            }
        }

        // Pairs that start, keep or stop touching, one at least on a body, get the messages on both objects.
        static void Contacts()
        {
            var all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int k = i + 1; k < all.Count; k++)
                {
                    Collider2D a = all[i], b = all[k];
                    if (Body(a) == Body(b)) continue;
                    if (a.Min.x <= b.Max.x + Touch && b.Min.x <= a.Max.x + Touch && a.Min.y <= b.Max.y + Touch && b.Min.y <= a.Max.y + Touch)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now)
                Tell(a, b, contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                Tell(a, b, "Exit2D");
            contacts = now;
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (to, other) in new[] { (a, b), (b, a) })
            {
                if (!to.gameObject || !to.gameObject.activeInHierarchy) continue;
                object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
                foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    script.Send((trigger ? "OnTrigger" : "OnCollision") + phase, arg);
            }
        }
    }
}
