// Stand-in for Unity's physics queries and camera (Collider, SphereCollider, Physics, RaycastHit,
// LayerMask, Camera). Rays and swept spheres are tested against the active sphere colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A sphere of the given radius around its transform's position.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = new RaycastHit[64];
            int count = Cast(ray.origin, 0, ray.direction, hits, maxDistance, layerMask);
            hitInfo = hits.Take(count).OrderBy(h => h.distance).FirstOrDefault();
            return count > 0;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0, direction, results, maxDistance, layerMask);
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, results, maxDistance, layerMask);
        }

        /// <summary>Sweeps a sphere (a ray when the radius is 0) against every active sphere
        /// collider on the mask. A ray ignores colliders that hold its origin; a sphere that
        /// overlaps a collider at its start hits it at distance 0, as in Unity.</summary>
        static int Cast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            direction = direction.normalized;
            int count = 0;
            foreach (var o in EngineHost.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
                foreach (var sphere in o.components.OfType<SphereCollider>())
                {
                    var center = sphere.transform.position;
                    float r = sphere.radius + radius;
                    var toCenter = center - origin;
                    float along = Vector3.Dot(toCenter, direction);
                    float gap = toCenter.sqrMagnitude - along * along;
                    if (gap > r * r || count == results.Length)
                        continue;
                    float distance = along - MathF.Sqrt(r * r - gap);
                    var hit = new RaycastHit { collider = sphere, distance = distance, point = origin, normal = -direction };
                    if (distance < 0)
                    {
                        if (radius == 0 || toCenter.magnitude > r)
                            continue;
                        hit.distance = 0;
                    }
                    else if (distance > maxDistance)
                        continue;
                    else
                    {
                        hit.normal = (origin + direction * distance - center).normalized;
                        hit.point = center + hit.normal * sphere.radius;
                    }
                    results[count++] = hit;
                }
            return count;
        }
    }

    /// <summary>A pinhole camera at its transform, looking along its forward with a vertical
    /// field of view and the screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

        float tanHalf { get { return MathF.Tan(fieldOfView * MathF.PI / 360f); } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1) * 0.5f * Screen.width, (local.y / (local.z * tanHalf) + 1) * 0.5f * Screen.height, local.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x * 2 - 1) * tanHalf * aspect, (position.y * 2 - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
