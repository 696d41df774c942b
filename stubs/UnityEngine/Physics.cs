// Stand-in for the engine's ray casts (Physics.Raycast, Ray, Plane, RaycastHit) and the
// colliders they hit (BoxCollider, SphereCollider), in world space from each collider's transform.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>
        /// Setting direction keeps the vector as given here, while Unity normalizes it, and
        /// SphereCollider.Intersect treats the direction as if it had length one.
        /// </summary>
        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;

        public Vector3 point { get; internal set; }
    }

    public struct Plane
    {
        private readonly Vector3 normal;
        private readonly float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            float from = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = from / along;
            return enter > 0f;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Distance along the ray to this collider, or a negative number on a miss.</summary>
        internal abstract float Intersect(Ray ray);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override float Intersect(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float half = (axis == 0 ? size.x : axis == 1 ? size.y : size.z) / 2f;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < -half || oa > half) return -1f;
                    continue;
                }
                float t1 = (-half - oa) / da, t2 = (half - oa) / da;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (tMax < Mathf.Max(tMin, 0f)) return -1f;
            Vector3 hit = transform.TransformPoint(o + center + d * Mathf.Max(tMin, 0f));
            return Vector3.Distance(ray.origin, hit);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override float Intersect(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Vector3 m = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(m, ray.direction);
            float c = Vector3.Dot(m, m) - r * r;
            if (c > 0f && b > 0f) return -1f;
            float disc = b * b - c;
            if (disc < 0f) return -1f;
            return Mathf.Max(0f, -b - Mathf.Sqrt(disc));
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                float t = c.Intersect(ray);
                // A ray that starts inside a box or sphere hits it at distance 0 here, while
                // Unity's raycasts do not detect a collider that contains the ray's origin.
                if (t < 0f || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t) };
            }
            return found;
        }
    }
}
