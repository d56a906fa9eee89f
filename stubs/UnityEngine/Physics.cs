// Stand-in for Unity's physics (UnityEngine): raycasts against the enabled box and sphere colliders of active
// objects, and rigidbodies moved each frame by gravity and forces, which stop on their first solid contact and
// send OnCollisionEnter or OnTriggerEnter to both sides.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }

    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        public abstract Bounds bounds { get; }

        /// <summary>
        /// The distance along the ray to the collider's surface; a ray that starts inside does not hit.
        /// </summary>
        internal abstract bool Raycast(Ray ray, out float distance, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 p = transform.TransformPoint(corner);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 dir = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float tNear = float.MinValue;
            float tFar = float.MaxValue;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                    {
                        distance = 0f;
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                float s = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    s = 1f;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                    sign = s;
                }
                tFar = Mathf.Min(tFar, t2);
            }
            distance = tNear;
            Vector3 local = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            normal = (transform.rotation * local).normalized;
            return axis >= 0 && tNear >= 0f && tNear <= tFar;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2f)); }
        }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction);
            float cc = Vector3.Dot(m, m) - r * r;
            float disc = b * b - cc;
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            normal = (ray.GetPoint(distance) - c).normalized;
            return cc > 0f && disc >= 0f && distance >= 0f;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        internal bool resting;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1f / mass : 1f;
            velocity += force * (step * perMass);
            resting = false;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static HashSet<KeyValuePair<Collider, Collider>> _contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                float distance;
                Vector3 normal;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out distance, out normal)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        private static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Collider c in go.GetComponents<Collider>())
                    {
                        if (c.enabled)
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Moves the free rigidbodies, then sends the enter messages for each pair of colliders that touch now and
        /// did not touch in the frame before; a body stops on its first contact with a solid collider.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();
            HashSet<Rigidbody> moved = new HashSet<Rigidbody>();
            foreach (Collider c in colliders)
            {
                Rigidbody body = c.attachedRigidbody;
                if (body != null && moved.Add(body) && !body.isKinematic && !body.resting)
                {
                    if (body.useGravity)
                    {
                        body.velocity += gravity * dt;
                    }
                    body.transform.position += body.velocity * dt;
                }
            }
            foreach (Collider c in colliders)
            {
                Rigidbody body = c.attachedRigidbody;
                if (body == null)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    // Contacts are found by overlap of axis-aligned bounds, so a sphere or a
                    // rotated box touches earlier here than in Unity, which tests the real shapes.
                    if (other == c || other.attachedRigidbody == body || !c.bounds.Intersects(other.bounds))
                    {
                        continue;
                    }
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(c, other);
                    KeyValuePair<Collider, Collider> reverse = new KeyValuePair<Collider, Collider>(other, c);
                    if (contacts.Contains(reverse))
                    {
                        continue;
                    }
                    contacts.Add(pair);
                    if (_contacts.Contains(pair) || _contacts.Contains(reverse))
                    {
                        continue;
                    }
                    Rigidbody otherBody = other.attachedRigidbody;
                    Vector3 relative = body.velocity - (otherBody == null ? Vector3.zero : otherBody.velocity);
                    // Only enter messages are ever sent; this stub never sends OnCollisionStay,
                    // OnCollisionExit, OnTriggerStay or OnTriggerExit, which Unity does send.
                    if (c.isTrigger || other.isTrigger)
                    {
                        Send(c, "OnTriggerEnter", other);
                        Send(other, "OnTriggerEnter", c);
                    }
                    else
                    {
                        // On a solid contact the body is frozen in place and stays still until
                        // AddForce clears resting; Unity instead resolves the collision, so bodies
                        // bounce, slide or push one another.
                        body.velocity = Vector3.zero;
                        body.resting = true;
                        Send(c, "OnCollisionEnter", new Collision { gameObject = other.gameObject, collider = other, relativeVelocity = relative });
                        Send(other, "OnCollisionEnter", new Collision { gameObject = c.gameObject, collider = c, relativeVelocity = -relative });
                    }
                }
            }
            _contacts = contacts;
        }

        private static void Send(Collider to, string message, object value)
        {
            if (to.destroyed)
            {
                return;
            }
            Engine.SendMessage(to.gameObject, message, value);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
            {
                Engine.SendMessage(body.gameObject, message, value);
            }
        }
    }
}
