// Stand-in for the engine's physics (the engine is absent here): plain. A Rigidbody's velocity,
// slowed by its drag, moves its transform each fixed step; a ray finds the nearest enabled collider
// of its layers whose box it enters, sphere casts find nothing; a collider that comes to overlap a
// trigger collider (one of the two with a Rigidbody) gets OnTriggerEnter, both ways, as in the
// engine; no collision callbacks happen by themselves (a caller may send them).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>The box of the collider's shape, scaled with its transform: a MeshCollider's mesh bounds, else a unit cube.</summary>
        public Bounds bounds
        {
            get
            {
                Mesh mesh = (this as MeshCollider)?.sharedMesh;
                if (mesh == null) return new Bounds(transform.position, transform.lossyScale);
                return new Bounds(transform.TransformPoint(mesh.bounds.center), Vector3.Scale(mesh.bounds.size, transform.lossyScale));
            }
        }
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            return new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Vector3 relativeVelocity { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The layers by default: all but "Ignore Raycast", as in the engine.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = ~(1 << 2))
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (Collider c in Engine.LiveObjectsOfType(typeof(Collider), false))
            {
                // As in the engine, a ray does not find a collider that it starts inside.
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.bounds.Contains(origin)) continue;
                // The slab test: the stretch of the ray inside the box on each axis, all three overlapping.
                Vector3 bmin = c.bounds.min, bmax = c.bounds.max;
                float[] lo = { bmin.x, bmin.y, bmin.z }, hi = { bmax.x, bmax.y, bmax.z };
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-6f) { if (o[i] < lo[i] || o[i] > hi[i]) near = far + 1f; continue; }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit { collider = c, distance = near, point = origin + d * near };
            }
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { hit = new RaycastHit(); return false; }
        public static void IgnoreCollision(Collider a, Collider b) { }

        // The project's layer collision matrix: pairs of layers whose colliders never meet (Host sets it as the project does).
        static readonly System.Collections.Generic.HashSet<(int, int)> ignoredLayers = new System.Collections.Generic.HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add((Mathf.Min(layer1, layer2), Mathf.Max(layer1, layer2)));
            else ignoredLayers.Remove((Mathf.Min(layer1, layer2), Mathf.Max(layer1, layer2)));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains((Mathf.Min(layer1, layer2), Mathf.Max(layer1, layer2))); }
        internal static void Reset() { ignoredLayers.Clear(); }
    }
}
