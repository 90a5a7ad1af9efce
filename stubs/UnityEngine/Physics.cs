// Stand-in for Unity's 3D physics (UnityEngine), plain and axis-aligned: each collider is a box from
// its bounds times the lossy scale, its sides turned to the nearest world axes (a quarter turn stands
// a beam up; smaller turns are ignored). A non-kinematic Rigidbody moves by its velocity
// and gravity each fixed step and is pushed out of solid colliders; collision and trigger messages go
// to both sides when an overlap begins or ends; Raycast finds the nearest box along the ray.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The stub has no friction, bounce or drag, and collisions never change a body's spin, so only
    /// its position and velocity react to contact.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        internal bool Overlaps(Bounds o, float margin) =>
            min.x - margin < o.max.x && o.min.x - margin < max.x && min.y - margin < o.max.y && o.min.y - margin < max.y
            && min.z - margin < o.max.z && o.min.z - margin < max.z;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        protected abstract Bounds Local { get; }
        public Bounds bounds
        {
            get
            {
                Bounds l = Local;
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                Vector3 size = Vector3.Scale(l.size, s), turned = Vector3.zero;
                var taken = new bool[3];
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Vector3.zero;
                    axis[i] = 1;
                    Vector3 d = transform.rotation * axis;
                    int k = -1;
                    for (int j = 0; j < 3; j++)
                        if (!taken[j] && (k < 0 || Math.Abs(d[j]) > Math.Abs(d[k]))) k = j;
                    taken[k] = true;
                    turned[k] = size[i];
                }
                return new Bounds(transform.TransformPoint(l.center), turned);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds Local => new Bounds(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>
        /// The capsule always stands along its local y axis in this stub, since Unity's direction
        /// property (default y) is absent.
        /// </summary>
        protected override Bounds Local => new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Here the sphere's box is scaled per axis like any other box, while Unity scales a sphere
        /// collider's radius by the largest absolute axis of the lossy scale.
        /// </summary>
        protected override Bounds Local => new Bounds(center, Vector3.one * radius * 2);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
        /// <summary>
        /// Torque here is divided by mass alone, while Unity divides it by the body's inertia
        /// tensor.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * dt; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float ContactMargin = 0.01f;
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static readonly bool[,] layersIgnored = new bool[32, 32];
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            ignored.Clear(); contacts.Clear(); gravity = new Vector3(0, -9.81f, 0);
            Array.Clear(layersIgnored);
        }

        /// <summary>The project's layer collision matrix: objects on the two layers pass through each other.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            layersIgnored[layer1, layer2] = layersIgnored[layer2, layer1] = ignore;
        }

        static bool Ignored(Collider a, Collider b) =>
            ignored.Contains((a, b)) || layersIgnored[a.gameObject.layer, b.gameObject.layer];

        public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static int collidersVersion = -1;
        static List<Collider> colliders;

        /// <summary>The colliders of the active objects, kept until what is active changes.</summary>
        static List<Collider> Colliders()
        {
            if (collidersVersion != Engine.Version)
            {
                colliders = Engine.Objects().SelectMany(g => g.components).OfType<Collider>().ToList();
                collidersVersion = Engine.Version;
            }
            return colliders;
        }

        // ---- Raycast ----------------------------------------------------------------------------

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Enter(c.bounds, origin, d, out Vector3 normal);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = normal };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Distance at which the ray enters the box; -1 when it misses or starts inside.</summary>
        static float Enter(Bounds b, Vector3 o, Vector3 d, out Vector3 normal)
        {
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) return -1;
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = Vector3.zero;
                    normal[i] = -Math.Sign(d[i]);
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin < 0 ? -1 : tmin;
        }

        // ---- the fixed step ---------------------------------------------------------------------

        class Box { public Collider c; public Rigidbody body; public Bounds b; }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var boxes = Colliders().Where(c => c.enabled).Select(c => new Box { c = c, body = c.attachedRigidbody, b = c.bounds }).ToList();
            foreach (var body in Engine.Objects().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                if (body.angularVelocity != Vector3.zero) body.transform.Rotate(body.angularVelocity * Mathf.Rad2Deg * dt, Space.World);
                var own = boxes.Where(x => x.body == body).ToList();
                foreach (var x in own) x.b = x.c.bounds;
                PushOut(body, own, boxes);
            }
            var now = new HashSet<(Collider, Collider)>();
            var sorted = boxes.OrderBy(x => x.b.min.x).ToList();
            for (int i = 0; i < sorted.Count; i++)
                for (int j = i + 1; j < sorted.Count && sorted[j].b.min.x <= sorted[i].b.max.x + ContactMargin; j++)
                {
                    Box a = sorted[i], b = sorted[j];
                    if (Interacts(a, b) && a.b.Overlaps(b.b, a.c.isTrigger || b.c.isTrigger ? 0 : ContactMargin)) now.Add(Key(a.c, b.c));
                }
            var old = contacts;
            contacts = now;
            foreach (var (a, b) in old) if (!now.Contains((a, b)) && a != null && b != null) Send(a, b, false);
            foreach (var (a, b) in now) if (!old.Contains((a, b))) Send(a, b, true);
        }

        static (Collider, Collider) Key(Collider a, Collider b) =>
            a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

        static bool Interacts(Box a, Box b)
        {
            if (a.body == null && b.body == null || a.body != null && a.body == b.body || Ignored(a.c, b.c)) return false;
            if (a.c.isTrigger || b.c.isTrigger) return true;
            return a.body != null && !a.body.isKinematic || b.body != null && !b.body.isKinematic;
        }

        static void PushOut(Rigidbody body, List<Box> own, List<Box> boxes)
        {
            foreach (var mine in own)
            {
                if (mine.c.isTrigger) continue;
                foreach (var other in boxes)
                {
                    if (other.c.isTrigger || other.body == body || Ignored(mine.c, other.c)) continue;
                    Bounds a = mine.b, b = other.b;
                    if (!a.Overlaps(b, 0)) continue;
                    int axis = 0;
                    float best = float.PositiveInfinity, push = 0;
                    // The game is side-on: bodies are pushed out in x or y, never off the plane.
                    for (int i = 0; i < 2; i++)
                    {
                        float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                        float depth = Math.Min(up, down);
                        if (depth < best) { best = depth; axis = i; push = up < down ? up : -down; }
                    }
                    Vector3 move = Vector3.zero;
                    move[axis] = push;
                    body.transform.position += move;
                    foreach (var x in own) x.b = new Bounds(x.b.center + move, x.b.size);
                    // A lighter body on its way gives way rather than stopping it (a tile falling on the hero).
                    if (other.body != null && !other.body.isKinematic && other.body.mass < body.mass) continue;
                    Vector3 v = body.velocity;
                    if (Math.Sign(v[axis]) == -Math.Sign(push)) { v[axis] = 0; body.velocity = v; }
                }
            }
        }

        static void Send(Collider a, Collider b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // Only Enter and Exit messages are sent in this stub; Unity also sends OnCollisionStay
            // and OnTriggerStay on each step an overlap lasts.
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            Deliver(a, b, message, trigger);
            Deliver(b, a, message, trigger);
        }

        static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            object arg = trigger ? other : new Collision
            {
                collider = other,
                relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - (self.attachedRigidbody?.velocity ?? Vector3.zero)
            };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var m in g.GetComponents<MonoBehaviour>())
                    if (g.activeInHierarchy) Engine.Call(m, message, new[] { arg });
        }
    }
}
